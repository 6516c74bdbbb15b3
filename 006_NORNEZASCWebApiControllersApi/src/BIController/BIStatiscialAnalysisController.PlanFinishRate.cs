/*
 * Builds work-ticket completion statistics for the current organization. It selects departments
 * whose MineType equals the number in the keyword, loads completion records whose team is one of
 * those departments, and aggregates them two ways. It sums the records per month and computes
 * finish and on-time percentages into rateData, ordered by month. It also groups them per team
 * within a shop and gives each team row both its own rates and its shop's totals, sorted by shop
 * name. When the keyword is empty or nothing matches, the returned ExpandoObject has no
 * properties.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Services;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using T_FM_WORK_TICKET_COMPLETION = NORNEZA.BaseData.Domain.Entities.FM.T_FM_WORK_TICKET_COMPLETION;
using NORNEZA.BaseData.Domain.Entities.FM;
namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    /// <summary>
    /// 统计分析数据
    /// </summary>
    public partial class BIStatiscialAnalysisController : AuthorizeApiController<T_FM_NOTIFICATION_TASK>
    {
        /// <summary>
        /// 工单完成率统计
        /// </summary>
        /// <param name="filter">车间专业code</param>
        /// <returns></returns>
        public dynamic PlanFinishRate(KeywordFilter filter)
        {
            // The organization id scopes both queries through BaseFilter.
            var orgId = (Guid)NORNEZA.Infrastructure.Api.AppContext.CurrentSession.OrgId;
            //维修部门
            List<Guid> departmentIds = new List<Guid>();
            //查询月度统计，按月统计
            List<GroupbyDepartmentCompletion> retData = new List<GroupbyDepartmentCompletion>();
            List<NORNEZA.BaseData.Domain.Entities.FM.T_FM_WORK_TICKET_COMPLETION> rateData = new List<NORNEZA.BaseData.Domain.Entities.FM.T_FM_WORK_TICKET_COMPLETION>();
            dynamic ret = new System.Dynamic.ExpandoObject();
            // An empty keyword skips all work, so the caller gets an object without rateData or
            // retData.
            if (!string.IsNullOrEmpty(filter.Keyword))
            {
                // int.Parse throws FormatException when the keyword is not an integer.
                var department = this.GetEntities<T_FM_DEPARTMENT>(t => t.MineType == int.Parse(filter.Keyword.ToString()), new BaseFilter(orgId));
                if (department != null && department.Any())
                {
                    departmentIds = department.Select(t => t.ID).ToList();
                    // Records are matched by TEAM_ID against department ids, so teams are
                    // department rows here. Deleted records and records with no team are dropped.
                    var orders = this.GetEntities<T_FM_WORK_TICKET_COMPLETION>(t => !t.IS_DELETED && t.TEAM_ID != null && departmentIds.Contains(t.TEAM_ID.Value), new BaseFilter(orgId)).ToList();
                    if (orders != null && orders.Any())
                    {
                        // MONTHStr is rebuilt without zero padding, so March 2023 becomes
                        // "2023-3".
                        rateData = orders.GroupBy(t => new { t.MONTH, t.MONTHStr }).Select(group => new T_FM_WORK_TICKET_COMPLETION()
                        {
                            MONTH = group.Key.MONTH,
                            MONTHStr = group.Key.MONTH.Year + "-" + group.Key.MONTH.Month,
                            FINISH_COUNT = group.Where(i => i.MONTH == group.Key.MONTH).Sum(m => m.FINISH_COUNT),
                            ONTIME_COUNT = group.Where(i => i.MONTH == group.Key.MONTH).Sum(m => m.ONTIME_COUNT),
                            TOTAL_COUNT = group.Where(i => i.MONTH == group.Key.MONTH).Sum(m => m.TOTAL_COUNT),
                        }).ToList();
                        // One row per team and shop pair. Undone counts come from WAITTING_COUNT,
                        // and the shop-level fields are filled in later.
                        retData = orders.GroupBy(t => new { t.TEAM_ID, t.TEAM_NAME, t.SHOP_DEPARTMENT_ID, t.SHOP_DEPARTMENT_NAME }).Select(group => new GroupbyDepartmentCompletion()
                        {
                            shopId = group.Key.SHOP_DEPARTMENT_ID,
                            shopName = group.Key.SHOP_DEPARTMENT_NAME,
                            teamId = group.Key.TEAM_ID,
                            teamName = group.Key.TEAM_NAME,
                            teamDoneCount = group.Where(i => (i.TEAM_ID == group.Key.TEAM_ID && i.SHOP_DEPARTMENT_ID == group.Key.SHOP_DEPARTMENT_ID)).Sum(m => m.FINISH_COUNT),
                            teamOntimeCount = group.Where(i => (i.TEAM_ID == group.Key.TEAM_ID && i.SHOP_DEPARTMENT_ID == group.Key.SHOP_DEPARTMENT_ID)).Sum(m => m.ONTIME_COUNT),
                            teamUndoneCount = group.Where(i => (i.TEAM_ID == group.Key.TEAM_ID && i.SHOP_DEPARTMENT_ID == group.Key.SHOP_DEPARTMENT_ID)).Sum(m => m.WAITTING_COUNT),
                            teamTotalCount = group.Where(i => (i.TEAM_ID == group.Key.TEAM_ID && i.SHOP_DEPARTMENT_ID == group.Key.SHOP_DEPARTMENT_ID)).Sum(m => m.TOTAL_COUNT),
                        }).ToList();

                    }
                    //处理
                    if (rateData != null && rateData.Any())
                    {
                        foreach (var item in rateData)
                        {
                            // Guards the division: a month with zero total gets 0 rather than NaN.
                            if (item.TOTAL_COUNT == 0)
                            {
                                item.FINISH_RATE = 0;
                                item.NORMAL_FINISH_RATE = 0;
                            }
                            else
                            {
                                // Percent rounded to two places, e.g. 45 finished of 60 gives 75,
                                // and 40 on time of 60 gives 66.67.
                                item.FINISH_RATE = Math.Round(((double)item.FINISH_COUNT / (double)item.TOTAL_COUNT) * 100, 2);
                                item.NORMAL_FINISH_RATE = Math.Round(((double)item.ONTIME_COUNT / (double)item.TOTAL_COUNT) * 100, 2);
                            }
                        }
                        // The property is set only here, so it is absent when no month rows exist.
                        ret.rateData = rateData.OrderBy(t => t.MONTH).ToList();
                    }
                    if (retData != null && retData.Any())
                    {
                        foreach (var item in retData)
                        {
                            // Shop totals are summed over all team rows with the same shopId and
                            // repeated on each of them. For example, two teams with totals 10 and
                            // 30 both get shopTotalCount 40.
                            item.shopDoneCount = retData.Where(i => (i.shopId == item.shopId)).Sum(m => m.teamDoneCount);
                            item.shopOntimeCount = retData.Where(i => (i.shopId == item.shopId)).Sum(m => m.teamOntimeCount);
                            item.shopTotalCount = retData.Where(i => (i.shopId == item.shopId)).Sum(m => m.teamTotalCount);
                            // A shop with zero total gets rates of 0 instead of dividing by zero.
                            if (item.shopTotalCount == 0)
                            {
                                item.shopDoneRate = 0;
                                item.shopOverDoneRate = 0;
                            }
                            else
                            {
                                item.shopDoneRate = Math.Round(((double)item.shopDoneCount / (double)item.shopTotalCount) * 100, 2);
                                item.shopOverDoneRate = Math.Round(((double)item.shopOntimeCount / (double)item.shopTotalCount) * 100, 2);
                            }
                            // Team rates use the row's own counts. For example, 8 done of 10 gives
                            // a teamDoneRate of 80.
                            if (item.teamTotalCount == 0)
                            {
                                item.teamDoneRate = 0;
                                item.teamOverDoneRate = 0;
                            }
                            else
                            {
                                item.teamDoneRate = Math.Round(((double)item.teamDoneCount / (double)item.teamTotalCount) * 100, 2);
                                item.teamOverDoneRate = Math.Round(((double)item.teamOntimeCount / (double)item.teamTotalCount) * 100, 2);
                            }
                        }
                        // Teams are listed shop by shop, with the highest on-time rate
                        // (teamOverDoneRate) first within each shop.
                        ret.retData = retData.OrderBy(t => t.shopName).ThenByDescending(t => t.teamOverDoneRate).ToList();
                    }
                }
            }
            // The dynamic result carries only the properties that were assigned above.
            return ret;
        }
    }
}
