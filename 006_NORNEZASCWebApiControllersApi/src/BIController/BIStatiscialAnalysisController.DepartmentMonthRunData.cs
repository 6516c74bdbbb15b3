/*
 * Builds a per-user, per-month task completion summary for an organisation over a chosen date
 * range, exposed as a POST API action on the partial controller. It loads the organisation's
 * active users, fetches all their notification tasks in the range in one query, then splits them
 * in memory by user and by calendar month. Each user gets one row per month, including months with
 * no tasks, carrying the task count and completion percentages, and all rows are returned sorted
 * newest month first.
 */
using System.Collections.Generic;
using NORNEZA.Infrastructure.Api;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.Utility;
using System;
using Microsoft.AspNetCore.Authorization;
using System.Linq;
using NORNEZA.Infrastructure.Core;
using System.Dynamic;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.MS.Domain.Entities.SC.BI;
using NORNEZA.BaseData.Domain.Enum.FM;

namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    public partial class BIStatiscialAnalysisController : AuthorizeApiController<T_FM_NOTIFICATION_TASK>
    {
        /// <summary>
        /// 获取部门整体运行情况
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [Authorize]
        [HttpPost("LoadDepartmentMonthRunData")]
        public dynamic LoadDepartmentMonthRunData(KeywordPageFilter pageFilter)
        {
            // The response is built dynamically; groupData is only attached when at least one task
            // matched, so an empty range returns an object with no members.
            dynamic cfg = new ExpandoObject();

            // Both parameters are date strings marking the start and end of the range and are
            // turned into whole-day bounds below.
            if (string.IsNullOrEmpty(pageFilter.Parameter1) || string.IsNullOrEmpty(pageFilter.Parameter2))
            {
                throw new Exception("请先选择时间段");
            }

            BaseFilter orgFilter = new BaseFilter(pageFilter.OrgId);
            orgFilter.SelectField = new List<string> { "ID", "NAME" };
            // Users in the organisation who are not deleted, have status 0 and are not the admin
            // account; each one becomes a row, labelled with the user's name.
            var lstUsers = this.GetEntities<T_FM_USER>(t => t.IS_DELETED == false && t.ENABLE_STATUS == 0 && t.CODE != "admin", orgFilter).ToList();
            List<Guid> userIds = lstUsers.Select(t => t.ID).ToList();


            // The same filter is reused for the task query, now limited to the fields the monthly
            // figures read.
            orgFilter.SelectField = new List<string> { "CREATE_TIME", "TASK_STARTDT", "NOTICE_STATUS", "TASK_ENDDT" };
            DateTime startTime = Convert.ToDateTime(pageFilter.Parameter1 + " 00:00:00");
            DateTime endTime = Convert.ToDateTime(pageFilter.Parameter2 + " 23:59:59");
            TimeSpan ts1 = endTime.Subtract(startTime);
            // Counts calendar days inclusively: the end is 23:59:59, so a range spanning 180
            // calendar days gives Days = 179, plus 1 = 180, which is rejected; 179 days is the
            // most allowed.
            int iTimeDiff = ts1.Days + 1;
            if (iTimeDiff >= 180)
                throw new Exception("查询时间不能超过6个月!");

            List<T_BI_DEPARTMENT_MONTH_RUN> ltdyld = new List<T_BI_DEPARTMENT_MONTH_RUN>();

            // One query for all users' tasks started in the range, excluding notice types 2 and 7;
            // later steps only filter this set.
            var tasklist = this.GetEntities<T_FM_NOTIFICATION_TASK>(s => s.TASK_STARTDT >= startTime && s.TASK_STARTDT <= endTime && userIds.Contains(s.USER_ID) && s.IS_DELETED == false && s.NOTICE_TYPE != 2 && s.NOTICE_TYPE != 7, orgFilter);
            if (tasklist.Any())
            {
                foreach (T_FM_USER item in lstUsers)
                {
                    List<T_FM_NOTIFICATION_TASK> userTask = tasklist.Where(t => t.USER_ID == item.ID).ToList();

                    // The step moves to day 1 and adds one month, since i.Month - i.Month is
                    // always zero. A range starting on the 15th gives a first bucket from the
                    // 15th, and every later bucket starts on the 1st of its month.
                    for (DateTime i = startTime; i <= endTime; i = i.AddDays((1 - i.Day)).AddMonths((i.Month - i.Month) + 1))//以月为间隔循环添加数据(每个月的月初)
                    {
                        // First day of the next month minus one day, at midnight, rewritten to
                        // 23:59:59 so the month's last day is fully included; this can pass
                        // endTime, but tasks beyond endTime were already excluded by the query.
                        DateTime monthEnd = Convert.ToDateTime((i.AddDays((1 - i.Day)).AddMonths((i.Month - i.Month) + 1).AddDays(-1)).ToString("yyyy/M/d H:mm:ss").Replace("0:00:00", "23:59:59")); //每个月的月末

                        var tempordertask = userTask.Where(t => t.TASK_STARTDT >= i && t.TASK_STARTDT <= monthEnd).ToList();

                        if (tempordertask.Any())
                        {
                            T_BI_DEPARTMENT_MONTH_RUN DepartmentMonRun = new T_BI_DEPARTMENT_MONTH_RUN();
                            DepartmentMonRun.ORG_ID = pageFilter.OrgId;
                            DepartmentMonRun.MONTH = i;
                            DepartmentMonRun.MONTHStr = i.Year.ToString() + "年" + i.Month.ToString() + "月";

                            int totalQty = tempordertask.Count();//任务总数
                            int normalTaskCount = tempordertask.Where(s => s.NOTICE_STATUS == 1).Count();//正常完成数
                            int lateTaskCount = tempordertask.Where(s => s.NOTICE_STATUS == 2).Count();//超时完成数

                            // Status 1 counts as on time and 2 as late; with 10 tasks, 6 on time
                            // and 2 late, the finish rate is 80.0 and the on-time rate 60.0.
                            double FINISH_RATE = totalQty == 0 ? 0 : (double)(normalTaskCount + lateTaskCount) / totalQty * 100; //完成率
                            DepartmentMonRun.FINISH_RATE = FINISH_RATE.ToString("0.0");
                            double NORMAL_FINISH_RATE = totalQty == 0 ? 0 : (double)normalTaskCount / totalQty * 100;//及时完成率
                            DepartmentMonRun.NORMAL_FINISH_RATE = NORMAL_FINISH_RATE.ToString("0.0");
                            DepartmentMonRun.TOTAL_QTY = totalQty;
                            DepartmentMonRun.DEPARTMENT_NAME = item.NAME;

                            ltdyld.Add(DepartmentMonRun);
                        }
                        else {
                            // A month with no tasks still gets a row so each user has an entry for
                            // every month; its rates are formatted as "0" rather than "0.0".
                            T_BI_DEPARTMENT_MONTH_RUN DepartmentMonRun = new T_BI_DEPARTMENT_MONTH_RUN();
                            DepartmentMonRun.ORG_ID = pageFilter.OrgId;
                            DepartmentMonRun.MONTH = i;
                            DepartmentMonRun.MONTHStr = i.Year.ToString() + "年" + i.Month.ToString() + "月";

                            int totalQty = 0;
                            int normalTaskCount = 0;
                            int lateTaskCount = 0;

                            double FINISH_RATE = totalQty == 0 ? 0 : (double)(normalTaskCount + lateTaskCount) / totalQty * 100; //完成率
                            DepartmentMonRun.FINISH_RATE = FINISH_RATE.ToString("0");
                            double NORMAL_FINISH_RATE = totalQty == 0 ? 0 : (double)normalTaskCount / totalQty * 100;//及时完成率
                            DepartmentMonRun.NORMAL_FINISH_RATE = NORMAL_FINISH_RATE.ToString("0");
                            DepartmentMonRun.TOTAL_QTY = totalQty;
                            DepartmentMonRun.DEPARTMENT_NAME = item.NAME;

                            ltdyld.Add(DepartmentMonRun);
                        }


                    }
                }

                // OrderByDescending is stable, so rows within the same month keep the user order
                // from the user query.
                cfg.groupData = ltdyld.OrderByDescending(t => t.MONTH).ToList();
            }

            return cfg;
        }
    }
}
