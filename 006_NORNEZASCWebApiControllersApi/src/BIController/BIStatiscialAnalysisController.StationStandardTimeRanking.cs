/*
 * Ranks stations by task completion rate for one mine type, passed as the keyword. Departments of
 * that mine type in the caller's org select which non-deleted completion rows count. Those rows
 * are summed per station into on-time, overdue and total counts, then copied into new completion
 * records with a rate. The top eight records are returned, numbered 1 to 8. An empty keyword, or
 * no department of that type, gives an empty list.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Api;
using AppContext = NORNEZA.Infrastructure.Api.AppContext;
using NORNEZA.Infrastructure.Core;
using NORNEZA.SC.WebApi.Filters;
using NORNEZA.Utility;
using AutoMapper;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    /// <summary>
    /// 统计分析BI（车站统计分析）
    /// </summary>
    public partial class BIStatiscialAnalysisController : AuthorizeApiController<T_FM_NOTIFICATION_TASK>
    {
        /// <summary>
        /// 车站任务达标排名（T_FM_WORK_TICKET_COMPLETION）
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost("GetStationStandardTimeTop8")]
        [Log("获取车站任务达标排名", Const.LOG_TYPE_SELECT, true)]
        [ProducesResponseType(typeof(ResponseResult<List<T_FM_WORK_TICKET_COMPLETION>>), StatusCodes.Status200OK)]
        public async Task<List<T_FM_WORK_TICKET_COMPLETION>> GetStationStandardTimeTop8(KeywordFilter filter)
        {
            // The synchronous data loading and aggregation run inside Task.Run, on a thread pool
            // thread.
            return await Task.Run(() =>
            {
                var orgId = AppContext.CurrentSession.OrgId.Value;
                var maxDays = 30;

                List<Guid> departmentIds = new List<Guid>();
                var list = new List<GroupbyDepartmentId>();
                var result = new List<T_FM_WORK_TICKET_COMPLETION>();
                if (string.IsNullOrEmpty(filter.Keyword))
                    return result;

                // The keyword must be an integer mine type; int.Parse throws a FormatException for
                // any other text.
                var departments = GetEntities<T_FM_DEPARTMENT>(t => t.MineType == int.Parse(filter.Keyword.ToString()), new BaseFilter(orgId));

                if (departments == null || !departments.Any())
                    return result;

                departmentIds = departments.Select(t => t.ID).ToList();
                // Every non-deleted completion row of the org is loaded into memory. The station
                // filter below then runs in memory, not in the query.
                var lists = GetEntities<T_FM_WORK_TICKET_COMPLETION>(t => t.IS_DELETED == false, new BaseFilter(orgId)).ToList();


                if (departmentIds != null && departmentIds.Any())
                {
                    // Rows are grouped by station ID and name, so one ID stored under two names
                    // yields two separate entries.
                    list = lists.Where(m => m.SHOP_DEPARTMENT_ID.HasValue && departmentIds.Contains(m.SHOP_DEPARTMENT_ID.Value)).GroupBy(t => new { t.SHOP_DEPARTMENT_ID, t.SHOP_DEPARTMENT_NAME })
                                                                                            .Select(group => new GroupbyDepartmentId
                                                                                            {
                                                                                                departmentId = group.Key.SHOP_DEPARTMENT_ID,
                                                                                                departmentName = group.Key.SHOP_DEPARTMENT_NAME,
                                                                                                doneCount = group.Where(i => i.SHOP_DEPARTMENT_ID == group.Key.SHOP_DEPARTMENT_ID).Sum(m => m.ONTIME_COUNT),
                                                                                                timeOverCount = group.Where(i => i.SHOP_DEPARTMENT_ID == group.Key.SHOP_DEPARTMENT_ID).Sum(m => m.OVER_FINISH_COUNT),
                                                                                                TotalCount = group.Where(i => i.SHOP_DEPARTMENT_ID == group.Key.SHOP_DEPARTMENT_ID).Sum(m => m.TOTAL_COUNT)
                                                                                            }).ToList();
                }

                if (list != null && list.Any())
                {
                    foreach (var complet in list)
                    {
                        // The station ID and name go into the TEAM fields, and the on-time sum
                        // goes into FINISH_COUNT.
                        var model = new T_FM_WORK_TICKET_COMPLETION();
                        model.TEAM_ID = complet.departmentId;
                        model.TEAM_NAME = complet.departmentName;
                        model.FINISH_COUNT = complet.doneCount;
                        model.OVER_FINISH_COUNT = complet.timeOverCount;
                        model.TOTAL_COUNT = complet.TotalCount;
                        // Waiting tasks are what is left of the total, e.g. total 10, on-time 6,
                        // overdue 2 gives 2 waiting.
                        model.WAITTING_COUNT = complet.TotalCount - complet.doneCount - complet.timeOverCount;
                        result.Add(model);
                    }
                }

                foreach (var item in result)
                {
                    // A station whose counts sum to zero gets a rate of 0, which avoids dividing
                    // by zero.
                    if (item.TOTAL_COUNT == 0)
                    {
                        item.CALC = 0;
                    }
                    else
                    {
                        // Overdue completions count toward the rate as well as on-time ones, e.g.
                        // (6 + 2) / 10 = 0.8.
                        double calc = ((double)item.FINISH_COUNT + (double)item.OVER_FINISH_COUNT) / item.TOTAL_COUNT;
                        item.CALC = calc;
                    }
                }

                // OrderByDescending is a stable sort, so stations with equal rates keep their
                // grouping order. With fewer than eight stations, all of them are returned.
                var finalResult = result.OrderByDescending(t => t.CALC).Take(8).ToList();

                // NUM is the 1-based rank in the ordered top-eight list.
                int i = 1;
                foreach (var item in finalResult)
                {
                    item.NUM = i;
                    i++;
                }

                return finalResult;
            });
        }

    }
}
