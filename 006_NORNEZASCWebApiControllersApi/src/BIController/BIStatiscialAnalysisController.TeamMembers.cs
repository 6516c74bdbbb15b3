/*
 * Builds task-completion statistics for a business-intelligence endpoint, starting from the
 * current organization's enabled departments and their teams. It loads those teams' completion
 * rows and sums them in two ways: per month, and per team within its shop department. Both lists
 * then get percentage rates. The results go on a dynamic object as rateData and retData. Each
 * property is set only when its list has entries.
 */
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json.Linq;
using NORNEZA.BaseData.Domain.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Numerics;
using NORNEZA.BaseData.Domain.Entities.FM;

namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    public partial class BIStatiscialAnalysisController : AuthorizeApiController<T_FM_NOTIFICATION_TASK>
    {
        #region 各班组完成情况分析
        /// <summary>
        /// 统计人员分析
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public dynamic GetTeamMembers(KeywordFilter filter)
        {
            // Properties are attached to this ExpandoObject only further down, so an empty keyword
            // or an empty query result returns an object with no properties at all.
            dynamic retData = new System.Dynamic.ExpandoObject();

            // The session's organization id is passed into every BaseFilter below, so each query
            // is scoped to that organization.
            Guid orgid = (Guid)NORNEZA.Infrastructure.Api.AppContext.CurrentSession.OrgId;

            List<Guid> departmentIds = new List<Guid>();

            List<GroupbyDepartmentCompletion> retList = new List<GroupbyDepartmentCompletion>();//按班组返回

            List<T_FM_DEPARTMENT_COMPLETION> retMothList = new List<T_FM_DEPARTMENT_COMPLETION>();//按月份返回

            // The keyword's content is never used to filter anything; it only decides whether any
            // statistics are computed.
            if (!string.IsNullOrEmpty(filter.Keyword))
            {
                // Only departments that are not deleted and have ENABLE_STATUS 0 count; their ids
                // limit which teams, and so which completion rows, are included.
                var departments = GetEntities<T_FM_DEPARTMENT>(t => !t.IS_DELETED && t.ENABLE_STATUS == 0, new BaseFilter(orgid));
                if (departments != null && departments.Any())
                {
                    departmentIds = departments.Select(t => t.ID).ToList();

                    BaseFilter teamFilter = new BaseFilter(orgid);
                    // Only ID and DEPARTMENT_ID are requested, because the teams serve solely to
                    // produce the id list used to pick completion rows.
                    teamFilter.SelectField = new List<string> { "ID", "DEPARTMENT_ID" };
                    var teams = GetEntities<T_FM_TEAM>(t => !t.IS_DELETED && departmentIds.Contains(t.DEPARTMENT_ID.Value), teamFilter);

                    var teamIds = teams.Select(t => t.ID);

                    // Rows without a TEAM_ID are excluded, since the team grouping below needs
                    // one.
                    List<T_FM_DEPARTMENT_COMPLETION> completions = GetEntities<T_FM_DEPARTMENT_COMPLETION>(t => !t.IS_DELETED && t.TEAM_ID != null && teamIds.Contains(t.TEAM_ID.Value),
                                                                                                            new BaseFilter(orgid)).ToList();
                    // Each Where inside the two groupings repeats the group's own key, so every
                    // sum equals a plain sum over the group. MONTHStr is rebuilt from MONTH
                    // without zero padding, so month 3 ends in "-3" rather than "-03".
                    if(completions != null && completions.Any())
                    {
                        //按照月份分组求和
                        retMothList = completions.GroupBy(t => new
                        {
                            t.MONTH,
                            t.MONTHStr
                        })
                        .Select(group =>
                            new T_FM_DEPARTMENT_COMPLETION
                            {
                                MONTH = group.Key.MONTH,//按照月分组
                                MONTHStr = group.Key.MONTH.Year.ToString() + "-" + group.Key.MONTH.Month.ToString(),//月
                                FINISH_COUNT = group.Where(i => i.MONTH == group.Key.MONTH).Sum(m => m.FINISH_COUNT),
                                ONTIME_COUNT = group.Where(i => i.MONTH == group.Key.MONTH).Sum(m => m.ONTIME_COUNT),
                                TOTAL_COUNT = group.Where(i => i.MONTH == group.Key.MONTH).Sum(m => m.TOTAL_COUNT),
                            }
                        ).ToList();

                        //按照班组分组求和
                        retList = completions.GroupBy(t => new
                        {
                            t.TEAM_ID,
                            t.TEAM_NAME,
                            t.SHOP_DEPARTMENT_ID,
                            t.SHOP_DEPARTMENT_NAME
                        })
                        .Select(group =>
                            new GroupbyDepartmentCompletion
                            {
                                shopId = group.Key.SHOP_DEPARTMENT_ID,
                                shopName = group.Key.SHOP_DEPARTMENT_NAME,
                                teamId = group.Key.TEAM_ID,
                                teamName = group.Key.TEAM_NAME,
                                teamDoneCount = group.Where(
                                            i => i.TEAM_ID == group.Key.TEAM_ID &&
                                         i.SHOP_DEPARTMENT_ID == group.Key.SHOP_DEPARTMENT_ID).Sum(m => m.FINISH_COUNT),
                                teamOntimeCount = group.Where(
                                            i => i.TEAM_ID == group.Key.TEAM_ID &&
                                         i.SHOP_DEPARTMENT_ID == group.Key.SHOP_DEPARTMENT_ID).Sum(m => m.ONTIME_COUNT),
                                teamUndoneCount = group.Where(
                                            i => i.TEAM_ID == group.Key.TEAM_ID &&
                                         i.SHOP_DEPARTMENT_ID == group.Key.SHOP_DEPARTMENT_ID).Sum(m => m.WAITTING_COUNT),
                                teamTotalCount = group.Where(
                                            i => i.TEAM_ID == group.Key.TEAM_ID &&
                                         i.SHOP_DEPARTMENT_ID == group.Key.SHOP_DEPARTMENT_ID).Sum(m => m.TOTAL_COUNT),
                            }
                        ).ToList();

                    }

                    // Each rate is a percentage of TOTAL_COUNT rounded to two decimals; for
                    // example, 7 finished out of 9 gives 7 / 9 * 100 = 77.777…, stored as 77.78. A
                    // zero total gives 0 instead of dividing by zero.
                    if(retMothList != null && retMothList.Any())
                    {
                        foreach (var i in retMothList)
                        {
                            if(i.TOTAL_COUNT == 0)
                            {
                                i.FINISH_RATE = 0;
                                i.NORMAL_FINISH_RATE = 0;
                            }
                            else
                            {
                                i.FINISH_RATE = Math.Round((double)i.FINISH_COUNT / i.TOTAL_COUNT * 100, 2);
                                i.NORMAL_FINISH_RATE = Math.Round((double)i.ONTIME_COUNT / i.TOTAL_COUNT * 100, 2);
                            }
                            
                        }
                        // Months are returned in ascending order of MONTH, not in grouping order.
                        retData.rateData = retMothList.OrderBy(t => t.MONTH).ToList();
                    }

                    // At this point each entry holds one team's totals; the loop adds shop-level
                    // totals and rates to every entry.
                    if (retList != null && retList.Any())
                    {
                        // Shop totals are found by rescanning the whole list for each entry, so
                        // every team of a shop carries the same shop figures. For example, teams
                        // with totals 10 and 30 in one shop both get shopTotalCount 40.
                        foreach (var item in retList)
                        {
                            //以车间维度 求总完成数

                            item.shopDoneCount = retList.Where(i => i.shopId == item.shopId).Sum(m => m.teamDoneCount);

                            //以车间维度 求总按时完成数

                            item.shopOntimeCount = retList.Where(i => i.shopId == item.shopId).Sum(m => m.teamOntimeCount);

                            //以车间维度 求总数

                            item.shopTotalCount = retList.Where(i => i.shopId == item.shopId).Sum(m => m.teamTotalCount);

                            // Zero shop totals give zero rates, matching the monthly rule above.
                            if (item.shopTotalCount == 0)
                            {
                                item.shopDoneRate = 0;
                                item.shopOverDoneRate = 0;
                            }
                            else
                            {
                                // shopOverDoneRate is the on-time count over the shop total, not a
                                // rate of overdue tasks; the same holds for teamOverDoneRate
                                // below.
                                item.shopDoneRate = Math.Round((double)item.shopDoneCount / item.shopTotalCount * 100, 2);

                                item.shopOverDoneRate = Math.Round((double)item.shopOntimeCount / item.shopTotalCount * 100, 2);
                            }

                            if (item.teamTotalCount == 0)
                            {
                                item.teamDoneRate = 0;
                                item.teamOverDoneRate = 0;
                            }
                            else
                            {
                                // teamUndoneCount is not used in any rate; only finished and
                                // on-time counts are divided by the team total.
                                item.teamDoneRate = Math.Round((double)item.teamDoneCount / item.teamTotalCount * 100, 2);

                                item.teamOverDoneRate = Math.Round((double)item.teamOntimeCount / item.teamTotalCount * 100, 2);
                            }

                        }
                        // Teams are grouped by shop name, and within each shop the team with the
                        // highest on-time rate comes first.
                        retData.retData = retList.OrderBy(t => t.shopName).ThenByDescending(m => m.teamOverDoneRate).ToList();
                    }
                }
            }
            // The caller receives the dynamic object as it stands, with zero, one or both of
            // rateData and retData present.
            return retData;
        }
        #endregion
    }
}
