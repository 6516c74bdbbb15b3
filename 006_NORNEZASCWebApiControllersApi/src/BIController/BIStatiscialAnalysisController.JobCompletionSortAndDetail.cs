/*
 * Serves three POST endpoints that turn the current organisation's work ticket completion records
 * into dashboard figures. The two sort endpoints follow the same path: they read the keyword as a
 * MineType, collect the IDs of matching departments, sum on-time, overdue and total counts per
 * team or per shop department, derive a waiting count and a completion ratio, and return the eight
 * highest ratios numbered 1 to 8. The detail endpoint instead filters by a customer keyword, sums
 * counts per start day over the last 30 days, and places each day into a fixed 30-slot series in
 * date order. Each endpoint runs its work inside SafeExecute and takes OrgId from the current
 * session.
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

namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    /// <summary>
    /// BIStatiscialAnalysisController
    /// </summary>
    public partial class BIStatiscialAnalysisController : AuthorizeApiController<T_FM_NOTIFICATION_TASK>
    {
        /// <summary>
        /// 作业部门调度任务完成情况完成率top8
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("GetJobCompletionSort")]
        public JsonActionResult<List<T_FM_WORK_TICKET_COMPLETION>> GetJobCompletionSort([FromBody] KeywordFilter filter)
        {
            // The body runs inside SafeExecute, which wraps the returned list into the
            // JsonActionResult.
            return SafeExecute<List<T_FM_WORK_TICKET_COMPLETION>>(() =>
            {
                // OrgId is nullable, so a session without an organisation makes .Value throw
                // before any query runs.
                Guid orgId = NORNEZA.Infrastructure.Api.AppContext.CurrentSession.OrgId.Value;
                int dict = 30;
                List<Guid> departmentIds = new List<Guid>();
                List<GroupbyDepartmentId> newGroup = new List<GroupbyDepartmentId>();
                List<T_FM_WORK_TICKET_COMPLETION> zgRepsonse = new List<T_FM_WORK_TICKET_COMPLETION>();
                // An empty or null keyword returns an empty list rather than ranking across every
                // department.
                if (string.IsNullOrEmpty(filter.Keyword)) return zgRepsonse;
                // The keyword must hold an integer because int.Parse turns it into the MineType to
                // match; any other text makes it throw.
                var departments = GetEntities<T_FM_DEPARTMENT>(t => t.MineType == int.Parse(filter.Keyword.ToString()), new BaseFilter(orgId));
                if (departments == null || !departments.Any()) return zgRepsonse;
                departmentIds = departments.Select(t => t.ID).ToList();
                // All non-deleted completion rows for the organisation are loaded into memory, and
                // the department filter is applied afterwards in LINQ to objects.
                var list = GetEntities<T_FM_WORK_TICKET_COMPLETION>(t => !t.IS_DELETED, new BaseFilter(orgId)).ToList();
                if (departmentIds != null && departmentIds.Any()) 
                {
                    // Rows are grouped by team ID and team name together, so rows with the same ID
                    // but different names end up in separate groups. The sum of ONTIME_COUNT
                    // becomes the done count, not the sum of FINISH_COUNT.
                    newGroup = list.Where(m => m.TEAM_ID.HasValue && departmentIds.Contains(m.TEAM_ID.Value)).GroupBy(t => new { t.TEAM_ID, t.TEAM_NAME }).Select(group => new GroupbyDepartmentId()
                    { departmentId = group.Key.TEAM_ID,departmentName = group.Key.TEAM_NAME, 
                        doneCount = group.Where(i => i.TEAM_ID == group.Key.TEAM_ID).Sum(m => m.ONTIME_COUNT),
                        timeOverCount = group.Where(i => i.TEAM_ID == group.Key.TEAM_ID).Sum(m => m.OVER_FINISH_COUNT),
                        TotalCount = group.Where(i => i.TEAM_ID == group.Key.TEAM_ID).Sum(m => m.TOTAL_COUNT) }).ToList();
                }
                if (newGroup != null && newGroup.Any()) 
                {
                    foreach (var item in newGroup) 
                    {
                        T_FM_WORK_TICKET_COMPLETION t_FM_WORK_TICKET_COMPLETION = new T_FM_WORK_TICKET_COMPLETION();
                        t_FM_WORK_TICKET_COMPLETION.TEAM_ID = item.departmentId;
                        t_FM_WORK_TICKET_COMPLETION.TEAM_NAME = item.departmentName;
                        t_FM_WORK_TICKET_COMPLETION.FINISH_COUNT = item.doneCount;
                        t_FM_WORK_TICKET_COMPLETION.OVER_FINISH_COUNT = item.timeOverCount;
                        t_FM_WORK_TICKET_COMPLETION.TOTAL_COUNT = item.TotalCount;
                        // Waiting is whatever is neither on time nor overdue; for example, total
                        // 10, on time 6 and overdue 2 give 2 waiting.
                        t_FM_WORK_TICKET_COMPLETION.WAITTING_COUNT = item.TotalCount - item.doneCount - item.timeOverCount;
                        zgRepsonse.Add(t_FM_WORK_TICKET_COMPLETION);
                    }
                }
                foreach (var item in zgRepsonse) 
                {
                    // A zero total would divide by zero, so such rows get a ratio of 0 and sort to
                    // the bottom.
                    if (item.TOTAL_COUNT == 0)
                    {
                        item.CALC = 0;
                    }
                    else 
                    {
                        // Overdue completions count as completed, and the cast to double avoids
                        // integer division; for example, (6 + 2) / 10 gives 0.8.
                        var calc = (double)(item.FINISH_COUNT + item.OVER_FINISH_COUNT) / item.TOTAL_COUNT;
                        item.CALC = calc;
                    }
                }
                // OrderByDescending is stable, so tied ratios keep the order in which GroupBy
                // first met their teams. Fewer than eight groups return them all.
                var qList = zgRepsonse.OrderByDescending(t => t.CALC).Take(8).ToList();
                var count = 1;
                foreach (var item in qList) 
                {
                    // NUM is the 1-based rank within the returned top eight, assigned after
                    // sorting.
                    item.NUM = count;
                    count++;
                }
                return qList;
            });
        }

        /// <summary>
        /// 班组调度任务完成情况完成率top8
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("GetJobShopCompletionSort")]
        public JsonActionResult<List<T_FM_WORK_TICKET_COMPLETION>> GetJobShopCompletionSort([FromBody] KeywordFilter filter) 
        {
            // This endpoint repeats the team ranking step for step; only the grouping key changes.
            return SafeExecute<List<T_FM_WORK_TICKET_COMPLETION>>(() =>
            {
                Guid orgId = NORNEZA.Infrastructure.Api.AppContext.CurrentSession.OrgId.Value;
                int dict = 30;
                List<Guid> departmentIds = new List<Guid>();
                List<GroupbyDepartmentId> newGroup = new List<GroupbyDepartmentId>();
                List<T_FM_WORK_TICKET_COMPLETION> zgRepsonse = new List<T_FM_WORK_TICKET_COMPLETION>();
                if (string.IsNullOrEmpty(filter.Keyword)) return zgRepsonse;
                var departments = GetEntities<T_FM_DEPARTMENT>(t => t.MineType == int.Parse(filter.Keyword.ToString()), new BaseFilter(orgId));
                if (departments == null || !departments.Any()) return zgRepsonse;
                departmentIds = departments.Select(t => t.ID).ToList();
                var list = GetEntities<T_FM_WORK_TICKET_COMPLETION>(t => !t.IS_DELETED, new BaseFilter(orgId)).ToList();
                if (departmentIds != null && departmentIds.Any()) 
                {
                    // Rows are grouped by shop department ID and name instead of team, and only
                    // shop departments whose MineType matches the keyword are kept.
                    newGroup = list.Where(m => m.SHOP_DEPARTMENT_ID.HasValue && departmentIds.Contains(m.SHOP_DEPARTMENT_ID.Value)).GroupBy(t => new { t.SHOP_DEPARTMENT_ID, t.SHOP_DEPARTMENT_NAME }).Select(group => new GroupbyDepartmentId()
                    { departmentId = group.Key.SHOP_DEPARTMENT_ID, departmentName = group.Key.SHOP_DEPARTMENT_NAME,
                        doneCount = group.Where(i => i.SHOP_DEPARTMENT_ID == group.Key.SHOP_DEPARTMENT_ID).Sum(m => m.ONTIME_COUNT),
                        timeOverCount = group.Where(i => i.SHOP_DEPARTMENT_ID == group.Key.SHOP_DEPARTMENT_ID).Sum(m => m.OVER_FINISH_COUNT),
                        TotalCount = group.Where(i => i.SHOP_DEPARTMENT_ID == group.Key.SHOP_DEPARTMENT_ID).Sum(m => m.TOTAL_COUNT) }).ToList();
                }
                if (newGroup != null && newGroup.Any()) 
                {
                    foreach (var item in newGroup) 
                    {
                        T_FM_WORK_TICKET_COMPLETION t_FM_WORK_TICKET_COMPLETION = new T_FM_WORK_TICKET_COMPLETION();
                        // The shop department ID and name are written into the TEAM_ID and
                        // TEAM_NAME fields, so both endpoints return the same shape to the client.
                        t_FM_WORK_TICKET_COMPLETION.TEAM_ID = item.departmentId;
                        t_FM_WORK_TICKET_COMPLETION.TEAM_NAME = item.departmentName;
                        t_FM_WORK_TICKET_COMPLETION.FINISH_COUNT = item.doneCount;
                        t_FM_WORK_TICKET_COMPLETION.OVER_FINISH_COUNT = item.timeOverCount;
                        t_FM_WORK_TICKET_COMPLETION.TOTAL_COUNT = item.TotalCount;
                        t_FM_WORK_TICKET_COMPLETION.WAITTING_COUNT = item.TotalCount - item.doneCount - item.timeOverCount;
                        zgRepsonse.Add(t_FM_WORK_TICKET_COMPLETION);
                    }
                }
                foreach (var item in zgRepsonse) 
                {
                    if (item.TOTAL_COUNT == 0)
                    {
                        item.CALC = 0;
                    }
                    else 
                    {
                        // Same ratio as the team ranking: on-time plus overdue divided by total.
                        var calc = (double)(item.FINISH_COUNT + item.OVER_FINISH_COUNT) / item.TOTAL_COUNT;
                        item.CALC = calc;
                    }
                }
                var qList = zgRepsonse.OrderByDescending(t => t.CALC).Take(8).ToList();
                var count = 1;
                foreach (var item in qList)
                {
                    item.NUM = count;
                    count++;
                }
                return qList;
            });
        }

        /// <summary>
        /// 作业任务完成
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("GetJobCompletionDetail")]
        public JsonActionResult<Object> GetJobCompletionDetail([FromBody] KeywordFilter filter) 
        {
            // The result is an anonymous object, so the response carries a single data property
            // that holds the series.
            return SafeExecute<Object>(() =>
            {
                Guid orgId = NORNEZA.Infrastructure.Api.AppContext.CurrentSession.OrgId.Value;
                double? calc = 0;//完成率
                                 //完成数
                int finishCount = 0;
                //逾期数
                int OverfinishCount = 0;
                //总数
                int TotalCount = 0;
                //未完成数
                int waittingring = 0;
                int indexName = 0;
                string dataname = "";
                // AddDays(-29) and today together give a 30-day window with both ends included;
                // Date drops the time of day.
                var startWeek = DateTime.Now.AddDays(-29).Date;//获取前30天的时间
                var endWeek = DateTime.Now.Date;//当前时间
                // This day list drives both the record filter and the slot position of each day,
                // so records match only if START_TIME has exactly the same string format.
                List<string> tenMonthList = TimeOperate.GetEveryDayBetweenDatesToStringList(startWeek, endWeek);
                // Keyword is compared directly with MINE_CUSTOMER_ID. The ORG_ID check repeats the
                // organisation limit on the loaded rows, and START_TIME must be one of the 30 day
                // strings.
                var monthReport = GetEntities<T_FM_WORK_TICKET_COMPLETION>(t => t.MINE_CUSTOMER_ID == filter.Keyword && !t.IS_DELETED, new BaseFilter { OrgId = orgId }, "")
                    .Where(r => r.ORG_ID == orgId &&  tenMonthList.Contains(r.START_TIME)).ToList();
                List<T_FM_WORK_TICKET_COMPLETION> monthList = new List<T_FM_WORK_TICKET_COMPLETION>();
                // Thirty placeholders are created before any data is placed, so days without
                // records still appear, with NUM set and every count left at its default.
                for (int i = 1; i <= 30; i++)
                {
                    T_FM_WORK_TICKET_COMPLETION t_FM_WORK_TICKET_COMPLETION = new T_FM_WORK_TICKET_COMPLETION();
                    t_FM_WORK_TICKET_COMPLETION.NUM = i;
                    monthList.Add(t_FM_WORK_TICKET_COMPLETION);
                }
                //近三十数据分组
                var monthNewNolist = from o in monthReport
                                     orderby o.START_TIME
                                     group o
                                         by o.START_TIME into g
                                     select new T_FM_WORK_TICKET_COMPLETION
                                     {
                                         // Records are summed per day; this endpoint sums
                                         // FINISH_COUNT, whereas the sort endpoints use
                                         // ONTIME_COUNT.
                                         START_TIME = g.Key,
                                         //完成数
                                         FINISH_COUNT = g.Where(i => i.START_TIME == g.Key).Sum(m => m.FINISH_COUNT),
                                         //逾期数
                                         OVER_FINISH_COUNT = g.Where(i => i.START_TIME == g.Key).Sum(m => m.OVER_FINISH_COUNT),
                                         //总数
                                         TOTAL_COUNT = g.Where(i => i.START_TIME == g.Key).Sum(m => m.TOTAL_COUNT)
                                     };
                //赋值
                List<CustomBarSeries> seriesList = new List<CustomBarSeries>();
                foreach (var item in monthNewNolist)
                {
                    dataname = (double.Parse(item.START_TIME.Substring(6, 2)) + "");
                    indexName = int.Parse(item.START_TIME.Substring(6, 2));
                    finishCount = item.FINISH_COUNT;
                    OverfinishCount = item.OVER_FINISH_COUNT;
                    TotalCount = item.TOTAL_COUNT;
                    var notfinishCount = TotalCount - finishCount - OverfinishCount;
                    // The ratio is rounded to two decimals and then scaled to a percentage; for
                    // example, 3 finished plus 1 overdue out of 8 gives 0.5, which becomes 50.
                    calc = Math.Round((double?)(finishCount + OverfinishCount) / TotalCount ?? 0, 2) * 100;//完成率
                    // A day's position in the window list picks its slot, so index 0 is the oldest
                    // day and its placeholder has NUM 1.
                    var slot = tenMonthList.IndexOf(item.START_TIME);
                    // The bounds check keeps a day list longer than 30 entries from indexing past
                    // the placeholders; a day not in the list gives -1 and is skipped.
                    if (slot >= 0 && slot < monthList.Count)
                    {
                        monthList[slot].START_TIME = item.START_TIME;
                        monthList[slot].FINISH_COUNT = finishCount;
                        monthList[slot].OVER_FINISH_COUNT = OverfinishCount;
                        monthList[slot].TOTAL_COUNT = TotalCount;
                        monthList[slot].WAITTING_COUNT = notfinishCount;
                        monthList[slot].CALC = calc ?? 0;
                    }
                }

                // Slots stay in date order whatever order the groups were read in, because each
                // group is placed by its own slot.
                return new { data = monthList };
            });
        }
    }
}
