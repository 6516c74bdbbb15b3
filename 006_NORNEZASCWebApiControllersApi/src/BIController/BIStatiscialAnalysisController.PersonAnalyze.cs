/*
 * Builds a person's task-performance summary for a chosen date range. It resolves one enabled user
 * from a name or job code, then loads that user's notification tasks whose start falls in the
 * range. It returns a dynamic object with status counts over the whole range and one row per
 * calendar month the range touches, each row holding a task total and two percentage rates. When
 * the user has no matching tasks, the object comes back with no fields set.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Services;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Utility;
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using System;
using System.Dynamic;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using NORNEZA.MS.Domain.Entities.SC.BI;

namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    public partial class BIStatiscialAnalysisController : AuthorizeApiController<T_FM_NOTIFICATION_TASK>
    {
        #region  根据条件获取人员绩效分析数据
        [HttpPost, Route("GetPersonAnalyze")]
        public JsonActionResult<object> GetPersonAnalyze([FromBody] KeywordPageFilter pageFilter)
        {
            return SafeExecute(() =>
            {
                dynamic data = new ExpandoObject();
                // Both dates are required because each is later joined with time-of-day text and
                // parsed, and Keyword is needed to find the user.
                if (string.IsNullOrEmpty(pageFilter.Parameter1) || string.IsNullOrEmpty(pageFilter.Parameter2))
                {
                    throw new Exception("请先选择时间段");
                }
                if (string.IsNullOrEmpty(pageFilter.Keyword))
                {
                    throw new Exception("请先输入人员或工号");
                }
                // One filter scoped to the organization serves both queries; only SelectField
                // changes, so the user lookup reads just ID and the task query reads just the four
                // columns the counts use.
                BaseFilter tempBaseFilter = new BaseFilter(pageFilter.OrgId);
                tempBaseFilter.SelectField = new List<string>() { "ID" };
                // The trimmed keyword may match either NAME or CODE, and only users with
                // ENABLE_STATUS 0 qualify.
                var userinod = GetEntity<T_FM_USER>(a => (a.NAME == pageFilter.Keyword.Trim() || a.CODE == pageFilter.Keyword.Trim()) && a.ENABLE_STATUS == 0, tempBaseFilter);
                if (userinod == null) throw new Exception("该人员或工号不存在或已被禁用，请核对");
                tempBaseFilter.SelectField = new List<string>() { "CREATE_TIME", "TASK_STARTDT", "NOTICE_STATUS", "TASK_ENDDT" };
                // Start is set to midnight and end to 23:59:59, so both boundary days are covered
                // in full.
                DateTime startTime = Convert.ToDateTime(pageFilter.Parameter1 + " 00:00:00");//新增开始时间
                DateTime endTime = Convert.ToDateTime(pageFilter.Parameter2 + " 23:59:59");//新增结束时间
                List<T_BI_DEPARTMENT_MONTH_RUN> listMonth = new List<T_BI_DEPARTMENT_MONTH_RUN>();
                var task = GetEntities<T_FM_NOTIFICATION_TASK>(s => s.TASK_STARTDT >= startTime && s.TASK_STARTDT <= endTime && s.USER_ID == userinod.ID && !s.IS_DELETED && s.NOTICE_TYPE != 2 && s.NOTICE_TYPE != 7, tempBaseFilter);
                if (task.Any())
                {
                    var taskList = task.ToList();
                    data.newData = taskList;
                    data.unfinishCount = taskList.Where(s => s.NOTICE_STATUS == 0).Count();
                    // Status 1 and 4 both count as done here. TotalCount therefore covers statuses
                    // 0, 1, 2 and 4, and any other status is left out.
                    data.doneCount = taskList.Where(s => s.NOTICE_STATUS == 1 || s.NOTICE_STATUS == 4).Count();
                    data.timeOverCount = taskList.Where(s => s.NOTICE_STATUS == 2).Count();
                    // This counts status-0 tasks whose end time is already past, a subset of
                    // unfinishCount, so it is not added into TotalCount.
                    data.timeOverWaitCount = taskList.Where(s => s.NOTICE_STATUS == 0 && s.TASK_ENDDT < DateTime.Now).Count();
                    data.TotalCount = data.doneCount + data.unfinishCount + data.timeOverCount;
                    // Each step moves to day 1 and adds one month, so the first bucket starts on
                    // the chosen start day and later ones start on the 1st. A start on day 15 and
                    // an end on day 10 two months later gives three buckets: day 15 to that
                    // month's end, the whole next month, and the third month from its 1st.
                    for (DateTime time = startTime; time <= endTime; time = time.AddDays(1 - time.Day).AddMonths(time.Month - time.Month + 1))
                    {
                        // Going to the 1st of the next month and then back one day gives the last
                        // day of the current month, still at midnight.
                        DateTime monthEnd = time.AddDays(1 - time.Day).AddMonths(time.Month - time.Month + 1).AddDays(-1);
                        // Turns the month end's midnight into 23:59:59 by replacing text in its
                        // yyyy/M/d H:mm:ss form, then parses it back, so tasks starting late on the
                        // last day still fall inside the month.
                        DateTime newmonthend = Convert.ToDateTime(monthEnd.ToString("yyyy/M/d H:mm:ss").Replace("0:00:00", "23:59:59"));
                        // This narrows the already-filtered task set to the current month bucket.
                        var monthtask = task.Where(t => t.TASK_STARTDT >= time && t.TASK_STARTDT <= newmonthend).ToList();
                        if (monthtask.Any())
                        {
                            T_BI_DEPARTMENT_MONTH_RUN t = new T_BI_DEPARTMENT_MONTH_RUN();
                            t.ORG_ID = pageFilter.OrgId;
                            t.MONTH = time;
                            t.MONTHStr = time.Year.ToString() + "年" + time.Month.ToString() + "月";
                            var total = monthtask.Count();
                            // Unlike the range summary, the monthly done count takes status 1
                            // only, not 4.
                            var doneCount = monthtask.Where(s => s.NOTICE_STATUS == 1).Count();
                            var timeoutCount = monthtask.Where(s => s.NOTICE_STATUS == 2).Count();
                            //完成率
                            var finishRate = total == 0 ? 0 : (double)(doneCount + timeoutCount) / total * 100;
                            t.FINISH_RATE = finishRate.ToString("0.0");
                            //及时办结率
                            var normalfinishRate = total == 0 ? 0 : (double)doneCount / total * 100;
                            t.NORMAL_FINISH_RATE = normalfinishRate.ToString("0.0");
                            t.TOTAL_QTY = total;
                            listMonth.Add(t);
                        }
                        else
                        {
                            // A month with no tasks still gets a row, with zero totals and rates
                            // formatted "0", so every month in the range appears.
                            T_BI_DEPARTMENT_MONTH_RUN t = new T_BI_DEPARTMENT_MONTH_RUN();
                            t.ORG_ID = pageFilter.OrgId;
                            t.MONTH = time;
                            t.MONTHStr = time.Year.ToString() + "年" + time.Month.ToString() + "月";
                            var total = 0;
                            var doneCount = 0;
                            var timeoutCount = 0;
                            //完成率
                            var finishRate = total == 0 ? 0 : (double)(doneCount + timeoutCount) / total * 100;
                            t.FINISH_RATE = finishRate.ToString("0");
                            //及时办结率
                            var normalfinishRate = total == 0 ? 0 : (double)doneCount / total * 100;
                            t.NORMAL_FINISH_RATE = normalfinishRate.ToString("0");
                            t.TOTAL_QTY = total;
                            listMonth.Add(t);
                        }
                    }
                    // groupData lists months newest first, while groupDataLine keeps the
                    // oldest-first order in which the rows were built.
                    data.groupData = listMonth.OrderByDescending(t => t.MONTH).ToList();
                    data.groupDataLine = listMonth.ToList();
                }

                return data;

            });
        }
        #endregion
    }
}
