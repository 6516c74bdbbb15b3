/*
 * Builds a yearly status summary of notification tasks for one POST endpoint. It keeps non-deleted
 * tasks with status 0, 1 or 2, narrowed by an optional department and a year that defaults to the
 * current one. From those tasks it computes totals and completion percentages, a twelve-point
 * monthly line series and per-user bar data, all returned on one dynamic object. When no task
 * matches, zero counts and empty chart lists are returned instead.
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
    public partial class BIStatiscialAnalysisController : AuthorizeApiController<T_FM_NOTIFICATION_TASK>
    {
        /// <summary>
        /// 状态分析
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost("GetNoticeStatusAnalysis")]
        public object GetNoticeStatusAnalysis(BIFilter filter)
        {
            dynamic data = new System.Dynamic.ExpandoObject();
            Guid organizationId = NORNEZA.Infrastructure.Api.AppContext.CurrentSession.OrgId.Value;

            //判断筛选条件
            T_FM_DEPARTMENT departInfo = null;
            // The base filter admits only statuses 0, 1 and 2, so the status counts below split
            // the total into unfinished and finished parts; later steps narrow it further with
            // And.
            System.Linq.Expressions.Expression<Func<T_BI_NOTIFICATION_TASK_NEW, bool>> predicate = t => (!t.IS_DELETED && (t.NOTICE_STATUS == 0 || t.NOTICE_STATUS == 1 || t.NOTICE_STATUS == 2));
            if (!string.IsNullOrEmpty(filter.Keyword))
            {
                // Keyword is used as a department id; a lookup that returns null or a deleted
                // department adds no department condition.
                departInfo = GetEntity<T_FM_DEPARTMENT>(filter.Keyword);
                if (departInfo != null && !departInfo.IS_DELETED)
                {
                    //判断层级部门类型
                    if (departInfo.DEPARTMENT_TYPE == 0)
                    {
                        // The department type picks the column to match: type 0 uses
                        // DEPT_DEPARTMENT_ID, 1 uses SHOP_DEPARTMENT_ID, 2 uses
                        // CLASS_DEPARTMENT_ID, and any other type adds no condition.
                        predicate = predicate.And(t => t.DEPT_DEPARTMENT_ID == departInfo.ID);
                    }
                    else if (departInfo.DEPARTMENT_TYPE == 1)
                    {
                        predicate = predicate.And(t => t.SHOP_DEPARTMENT_ID == departInfo.ID);
                    }
                    else if (departInfo.DEPARTMENT_TYPE == 2)
                    {
                        predicate = predicate.And(t => t.CLASS_DEPARTMENT_ID == departInfo.ID);
                    }
                }
            }
            //选择年份
            DateTime selectDate = DateTime.Parse(DateTime.Now.Year.ToString() + "-01-01 00:00:00");
            if (!string.IsNullOrEmpty(filter.Parameter1))
            {
                // Parameter1 is read as a four-digit year; other text makes DateTime.Parse throw.
                selectDate = DateTime.Parse(filter.Parameter1 + "-01-01 00:00:00");
            }
            // Only the year of selectDate is compared, so the filter spans the whole calendar
            // year.
            predicate = predicate.And(t => (t.CREATE_DATE.Value.Year == selectDate.Year));

            //通知任务
            var noticeTasks = GetEntities<T_BI_NOTIFICATION_TASK_NEW>(predicate, filter);
            if (noticeTasks != null && noticeTasks.Any())
            {
                //统计
                data.TotalCount = noticeTasks.Count();//总通知
                // Status 0 counts as unfinished, statuses 1 and 2 both count as finished, and
                // status 1 alone counts as normal completion.
                var unfinishedCount = noticeTasks.Count(t => t.NOTICE_STATUS == 0);

                data.UnfinishCount = unfinishedCount;
                int overAndNormalCount = noticeTasks.Count(t => t.NOTICE_STATUS == 1) + noticeTasks.Count(t => t.NOTICE_STATUS == 2);
                data.finishCount = overAndNormalCount;
                // Rates are percentages; with 10 tasks, 6 with status 1 or 2 and 4 with status 1,
                // FinishRate is 60 and NormalFinishRate is 40.
                data.FinishRate = data.TotalCount > 0 ? ((double)overAndNormalCount / data.TotalCount) * 100 : 0; //完成率
                int finishNormalCount = noticeTasks.Count(t => t.NOTICE_STATUS == 1);
                data.NormalFinishRate = data.TotalCount > 0 ? ((double)finishNormalCount / data.TotalCount) * 100 : 0; //正常完成率

                //折线图数据整理
                data.UnfinishData = noticeTasks.Where(t => t.NOTICE_STATUS == 0).ToList();
                var lineChartRateData = new List<GroupbyDepartmentCompletion>();
                DateTime startDate = selectDate, endDate = selectDate.AddYears(1);
                // Twelve passes, one per month from January; each month is a half-open range so a
                // task falls in exactly one month.
                for (DateTime date = startDate; date < endDate; date = date.AddMonths(1))
                {
                    DateTime dayStart = date, dayEnd = date.AddMonths(1);
                    var list = noticeTasks.Where(t => t.CREATE_DATE >= dayStart && t.CREATE_DATE < dayEnd).ToList();
                    if (list.Any())
                    {
                        // With 5 tasks in a month, 3 finished and 2 of them status 1, teamDoneRate
                        // is 60 and teamOverDoneRate is 40.
                        int totalCount = list.Count, finishCount = list.Count(t => t.NOTICE_STATUS == 1 || t.NOTICE_STATUS == 2), overCount = list.Count(t => t.NOTICE_STATUS == 1);
                        var temp = new GroupbyDepartmentCompletion();
                        temp.month = date.Year.ToString() + "-" + date.Month.ToString();
                        temp.teamDoneRate = totalCount == 0 ? 0 : ((double)finishCount / totalCount) * 100;
                        temp.teamOverDoneRate = totalCount == 0 ? 0 : ((double)overCount / totalCount) * 100;
                        lineChartRateData.Add(temp);
                    } else
                    {
                        // Empty months still get an entry with zero rates, so the line series
                        // always has twelve points labelled like year-month without zero padding.
                        var temp = new GroupbyDepartmentCompletion();
                        temp.month = date.Year.ToString() + "-" + date.Month.ToString();
                        temp.teamDoneRate = 0;
                        temp.teamOverDoneRate = 0;
                        lineChartRateData.Add(temp);
                    }
                }
                data.LineChart = lineChartRateData;

                //柱状图数据整理
                var barChartData = noticeTasks.GroupBy(t => t.USER_NAME).Select(m => new GroupbyDepartmentCompletion
                {
                    name = m.Key,
                    teamDoneRate = m.Count(p => p.USER_NAME == m.Key) == 0 ? 0 : (((double)m.Count(p => p.USER_NAME == m.Key && (p.NOTICE_STATUS == 1 || p.NOTICE_STATUS == 2))/m.Count(p => p.USER_NAME == m.Key))*100),
                    teamOverDoneRate = m.Count(p => p.USER_NAME == m.Key) == 0 ? 0 : (((double)m.Count(p => p.USER_NAME == m.Key && p.NOTICE_STATUS == 1) / m.Count(p => p.USER_NAME == m.Key))*100)
                }).ToList();
                // Bar rows group by USER_NAME, so each rate is a share of that user's own tasks.
                // With more than 20 users, BarAsc holds the 8 highest teamOverDoneRate values and
                // BarDesc the 8 lowest; otherwise BarAsc holds every user sorted high to low and
                // BarDesc is not set.
                if(barChartData.Count > 20)
                {
                    data.BarAsc = barChartData.OrderByDescending(t => t.teamOverDoneRate).Take(8).ToList();
                    data.BarDesc = barChartData.OrderBy(t => t.teamOverDoneRate).Take(8).ToList();
                } else
                {
                    data.BarAsc = barChartData.OrderByDescending(t => t.teamOverDoneRate).ToList();
                }
                // UserCount is the number of distinct user names in the bar data.
                data.UserCount = barChartData.Count;
               
            } else
            {
                // This branch sets no finishCount or UnfinishData, so those members are absent
                // from the returned object.
                data.TotalCount = 0;
                data.UnfinishCount = 0;
                data.FinishRate = 0;
                data.NormalFinishRate = 0;
                data.LineChart = new List<GroupbyDepartmentCompletion>();
                data.BarAsc = new List<GroupbyDepartmentCompletion>();
                data.BarDesc = new List<GroupbyDepartmentCompletion>();
                data.UserCount = 0;
            }

            // Only the members assigned on the branch taken appear in the returned object.
            return data;
        }
    }
}
