/*
 * Serves a paged query of configuration records that leaves out soft-deleted rows and lets the
 * client filter three date fields by month and day. Filter rules that arrive as "month-day"
 * strings become expression predicates. The rules are then cleared before the filter and page
 * request go to GetOrderPageEntities.
 */
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Linq.Expressions;
using Autofac;
using NORNEZA.Utility;
using NORNEZA.MS.Domain.Entities.CM;
using NORNEZA.BaseData.Domain.Enums.PF;
using AutoMapper.Execution;

namespace NORNEZA.SC.WebApi.Controllers.Api.CM
{
    [Route("api/CM/CMConfig")]
    public class CMConfigController : AuthorizeApiController<T_CM_CONFIG>
    {

        /// <summary>
        /// 配置参数查询
        /// </summary>
        /// <param name="pageFilter">分页条件</param>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_CM_CONFIG> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return SafeGetPagedData(result =>
            {
                Expression<Func<T_CM_CONFIG, bool>> filter = e => !e.IS_DELETED;
                // With null or empty rules, only the soft-delete condition applies.
                if (pageFilter.FilterGroup.Rules != null && pageFilter.FilterGroup.Rules.Count>0)
                {
                    foreach (var rule in pageFilter.FilterGroup.Rules)
                    {
                        // Month and Day are declared inside the loop, so each lambda captures its
                        // own rule's values.
                        int Month = 0;
                        int Day = 0;
                        try
                        {
                            // "3-15" yields Month 3, Day 15. A value with no dash or with
                            // non-numeric parts throws, and the empty catch skips only that rule.
                            Month = int.Parse(rule.Value.ToString().Split('-')[0]);
                            Day = int.Parse(rule.Value.ToString().Split('-')[1]);
                            // Fields other than these three add no condition but are still cleared
                            // below.
                            switch (rule.Field)
                            {
                                case "DRILL_PLAN_TRIGGER_TIME":
                                    // The year is not compared, so a matching month and day in any
                                    // year passes, and null dates never match.
                                    filter = filter.And(e => e.DRILL_PLAN_TRIGGER_TIME != null && e.DRILL_PLAN_TRIGGER_TIME.Value.Month==Month && e.DRILL_PLAN_TRIGGER_TIME.Value.Day==Day);
                                    break;
                                case "URGENT_EVENT_TRIGGER_TIME":
                                    filter = filter.And(e => e.URGENT_EVENT_TRIGGER_TIME != null && e.URGENT_EVENT_TRIGGER_TIME.Value.Month == Month && e.URGENT_EVENT_TRIGGER_TIME.Value.Day == Day);
                                    break;
                                case "DEMAND_SURVEY_END_TIME":
                                    filter = filter.And(e => e.DEMAND_SURVEY_END_TIME != null && e.DEMAND_SURVEY_END_TIME.Value.Month == Month && e.DEMAND_SURVEY_END_TIME.Value.Day == Day);
                                    break;
                            }
                        }
                        catch { }
                    } 
                    // Removes every rule, both the ones turned into predicates and the ones that
                    // were skipped.
                    pageFilter.FilterGroup.Rules.Clear();
                }
                var res = GetOrderPageEntities(filter, pageFilter);
                result.Data = res.Data;
                result.TotalCount = res.TotalCount;
            });
        }
    }
}
