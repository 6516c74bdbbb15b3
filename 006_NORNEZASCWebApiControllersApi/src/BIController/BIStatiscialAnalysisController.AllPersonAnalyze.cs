/*
 * Builds a per-user, per-month summary of notification tasks for one organization over a requested
 * date range. It loads the enabled non-admin users first, then fetches all their tasks that start
 * in the range in one query. The tasks are then grouped in memory by user and by calendar month.
 * Every user gets one row for each month the range touches, even a month with no tasks, and the
 * rows are returned under groupData, newest month first.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using NORNEZA.MS.Domain.Entities.SC.BI;

namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    /// <summary>
    /// 成渝BI次月计划完成统计分析
    /// </summary>
    public partial class BIStatiscialAnalysisController : AuthorizeApiController<T_FM_NOTIFICATION_TASK>
    {
        /// <summary>
        /// 查询部门级人员指标完成情况
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetAllPersonAnalyze")]
        public JsonActionResult<object> GetAllPersonAnalyze([FromBody]KeywordPageFilter pageFilter)
        {
            return SafeExecute<object>(() =>
            {
                dynamic result = new System.Dynamic.ExpandoObject();
                // Both date strings are required before any query runs.
                if (string.IsNullOrEmpty(pageFilter.Parameter1) || string.IsNullOrEmpty(pageFilter.Parameter2))
                {
                    throw new Exception("请先选择时间段");
                }
                var filter = new BaseFilter(pageFilter.OrgId);

                // The same filter object is reused. SelectField limits the user query to ID and
                // NAME, and it is replaced before the task query.
                filter.SelectField = new List<string>() { "ID", "NAME" };
                // Only users that are not deleted, have ENABLE_STATUS 0 and have a code other than
                // admin are counted. Their IDs also restrict the task query.
                var userData = GetEntities<T_FM_USER>(t => !t.IS_DELETED && t.ENABLE_STATUS == 0 && t.CODE != "admin", filter);
                List<Guid> userIds = userData.Select(t => t.ID).ToList();


                filter.SelectField = new List<string>() { "CREATE_TIME", "TASK_STARTDT", "NOTICE_STATUS" ,"TASK_ENDDT", "USER_ID"};
                // The two dates are widened to whole days, from midnight on the start date to
                // 23:59:59 on the end date.
                DateTime startTime = Convert.ToDateTime(pageFilter.Parameter1 + " 00:00:00");
                DateTime endTime = Convert.ToDateTime(pageFilter.Parameter2 + " 23:59:59");
                var day = endTime.Subtract(startTime);
                // Days are counted inclusively. A single-day range gives Subtract Days = 0, so
                // days = 1. Ranges of 180 days or more are rejected.
                int days = day.Days + 1;
                if (days >= 180)
                    throw new Exception("查询时间不能超过6个月!");
                List<T_BI_DEPARTMENT_MONTH_RUN> list = new List<T_BI_DEPARTMENT_MONTH_RUN>();
                // Tasks are kept by their start time, not their creation time, and NOTICE_TYPE 2
                // and 7 are left out.
                var data = GetEntities<T_FM_NOTIFICATION_TASK>(s => s.TASK_STARTDT >= startTime && s.TASK_STARTDT <= endTime && userIds.Contains(s.USER_ID) && !s.IS_DELETED && s.NOTICE_TYPE != 2 && s.NOTICE_TYPE != 7, filter);
                // If no task matches at all, groupData is never set and the result is an empty
                // object.
                if (data.Any())
                {
                    foreach (var item in userData)
                    {
                        var userTask = data.Where(t => t.USER_ID == item.ID).ToList();
                        // The first window begins at startTime, which may fall mid-month. Later
                        // windows begin on the 1st, so a range starting on the 15th yields the
                        // 15th to month end, then whole months.
                        for (DateTime i = startTime; i <= endTime; i = new DateTime(i.Year, i.Month, 1).AddMonths(1))
                        {
                            // Despite its name, this is the last day of the month at midnight.
                            DateTime monthStart = new DateTime(i.Year, i.Month, 1).AddMonths(1).AddDays(-1);
                            // The yyyy/M/d H:mm:ss text ends in "0:00:00" at midnight, so the
                            // result parses back as the last day at 23:59:59.
                            DateTime monthEnd = Convert.ToDateTime(monthStart.ToString("yyyy/M/d H:mm:ss").Replace("0:00:00", "23:59:59"));
                            var usertask = userTask.Where(t => t.TASK_STARTDT >= i && t.TASK_STARTDT <= monthEnd).ToList();
                            if (usertask.Any())
                            {
                                T_BI_DEPARTMENT_MONTH_RUN biuse = new T_BI_DEPARTMENT_MONTH_RUN();
                                biuse.ORG_ID = pageFilter.OrgId;
                                biuse.MONTH = i;
                                biuse.MONTHStr = i.Year.ToString() + "年" + i.Month.ToString() + "月";
                                var totalQty = usertask.Count();
                                var normalQty = usertask.Where(s => s.NOTICE_STATUS == 1).Count();
                                var lateQty = usertask.Where(s => s.NOTICE_STATUS == 2).Count();
                                // Statuses 1 and 2 both count as finished. For example, 10 tasks
                                // with 6 of status 1 and 2 of status 2 give 80.0 finished and 60.0
                                // on time.
                                var rate = (totalQty == 0 ? 0 : Convert.ToDouble(normalQty + lateQty) / Convert.ToDouble(totalQty) * 100);
                                biuse.FINISH_RATE = rate.ToString("0.0");
                                var abnormalRate = (totalQty == 0 ? 0 : Convert.ToDouble(normalQty) / Convert.ToDouble(totalQty) * 100);
                                biuse.NORMAL_FINISH_RATE = abnormalRate.ToString("0.0");
                                biuse.TOTAL_QTY = totalQty;
                                // DEPARTMENT_NAME holds the user's name here.
                                biuse.DEPARTMENT_NAME = item.NAME;
                                list.Add(biuse);
                            }
                            else
                            {
                                // A month with no tasks still gets a zero row, formatted as "0"
                                // with no decimal.
                                T_BI_DEPARTMENT_MONTH_RUN biuse = new T_BI_DEPARTMENT_MONTH_RUN();
                                biuse.ORG_ID = pageFilter.OrgId;
                                biuse.MONTH = i;
                                biuse.MONTHStr = i.Year.ToString() + "年" + i.Month.ToString() + "月";
                                var totalQty = 0; var normalQty = 0; var lateQty = 0;
                                var rate = (totalQty == 0 ? 0 : Convert.ToDouble(normalQty + lateQty) / Convert.ToDouble(totalQty) * 100);
                                biuse.FINISH_RATE = rate.ToString("0");
                                var abnormalRate = (totalQty == 0 ? 0 : Convert.ToDouble(normalQty) / Convert.ToDouble(totalQty) * 100);
                                biuse.NORMAL_FINISH_RATE = abnormalRate.ToString("0");
                                biuse.TOTAL_QTY = totalQty;
                                biuse.DEPARTMENT_NAME = item.NAME;
                                list.Add(biuse);
                            }
                        }
                    }

                    // OrderByDescending is stable, so within a month the rows keep the order of
                    // userData.
                    result.groupData = list.OrderByDescending(t => t.MONTH).ToList();
                }
                return result;
            }, 0);
        }

    }
  
}
