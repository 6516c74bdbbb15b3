/*
 * Ranks organizational units by the ratio of finished to total counts, summed from
 * department-completion records. The department ID in the filter keyword is looked up, and its
 * type decides which records are kept and whether they are grouped by shop department or by team.
 * Each group's sums become a sort item with its ratio computed. The highest ratios, at most eight,
 * are then numbered from 1 and returned. An empty keyword or an unknown department yields an empty
 * list.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Api;
using AppContext = NORNEZA.Infrastructure.Api.AppContext;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using AutoMapper;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json.Linq;
using System.Linq.Expressions;

namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    /// <summary>
    /// 任务分析
    /// </summary>
    public partial class BIStatiscialAnalysisController : AuthorizeApiController<T_FM_NOTIFICATION_TASK>
    {
        /// <summary>
        /// 获取各班组班时率（倒序）
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetDepartmentCompletionSortOld")]
        public JsonActionResult<List<T_FM_DEPARTMENT_COMPLETION_SORT>> GetDepartmentCompletionSortOld([FromBody] KeywordFilter filter)
        {
            return SafeExecute<List<T_FM_DEPARTMENT_COMPLETION_SORT>>(() =>
            {

                T_FM_DEPARTMENT_COMPLETION_SORT NewItem;
                T_FM_DEPARTMENT departmentInfo;
                //默认班组
                int typeIndex = 3;
                // Stays empty when the department type is none of 0 to 3, so the response is then
                // an empty list.
                var departmentCompletionGroup = new List<GroupbyDepartmentId>();
                var sortList = new List<T_FM_DEPARTMENT_COMPLETION_SORT>();
                // The keyword must be GUID text, because Guid.Parse throws on anything else.
                if (!string.IsNullOrEmpty(filter.Keyword))
                {
                    departmentInfo = this.GetEntity<T_FM_DEPARTMENT>(t => t.ID == Guid.Parse(filter.Keyword.ToString()));
                    if (departmentInfo != null)
                    {
                        // The department's own type replaces the default of 3 and picks one of the
                        // four grouping branches below.
                        typeIndex = departmentInfo.DEPARTMENT_TYPE;
                        var orgId = AppContext.CurrentSession.OrgId.Value;
                        // Loads every non-deleted completion record of the session's organization.
                        // All narrowing and grouping below happens in memory on this list.
                        var departmentCompletionList = GetEntities<T_FM_DEPARTMENT_COMPLETION>(t => t.IS_DELETED == false, new BaseFilter(orgId)).ToList();

                        //按所有班组排名
                        if (typeIndex == 3)
                        {
                            // Type 3 ranks every shop department in the organization, using only
                            // records that carry a shop department ID. Each group sums
                            // FINISH_COUNT and TOTAL_COUNT over all of its records.
                            departmentCompletionGroup = departmentCompletionList.Where(m => m.SHOP_DEPARTMENT_ID.HasValue)
                            .GroupBy(t => new { t.SHOP_DEPARTMENT_ID, t.SHOP_DEPARTMENT_NAME }).Select(group => new GroupbyDepartmentId
                            {
                                departmentId = group.Key.SHOP_DEPARTMENT_ID,
                                departmentName = group.Key.SHOP_DEPARTMENT_NAME,
                                doneCount = group.Where(i => i.SHOP_DEPARTMENT_ID == group.Key.SHOP_DEPARTMENT_ID).Sum(m => m.FINISH_COUNT),
                                TotalCount = group.Where(i => i.SHOP_DEPARTMENT_ID == group.Key.SHOP_DEPARTMENT_ID).Sum(m => m.TOTAL_COUNT)
                            }).ToList();
                        }
                        //按查询车间排名
                        if (typeIndex == 0)
                        {
                            // Type 0 keeps only records whose DEPARTMENT_ID is the requested
                            // department, then groups them by shop department. This ranks the
                            // shops under that department.
                            departmentCompletionGroup = departmentCompletionList.Where(m => m.SHOP_DEPARTMENT_ID.HasValue && m.DEPARTMENT_ID.HasValue && m.DEPARTMENT_ID == Guid.Parse(filter.Keyword.ToString()))
                            .GroupBy(t => new { t.SHOP_DEPARTMENT_ID, t.SHOP_DEPARTMENT_NAME }).Select(group => new GroupbyDepartmentId
                            {
                                departmentId = group.Key.SHOP_DEPARTMENT_ID,
                                departmentName = group.Key.SHOP_DEPARTMENT_NAME,
                                doneCount = group.Where(i => i.SHOP_DEPARTMENT_ID == group.Key.SHOP_DEPARTMENT_ID).Sum(m => m.FINISH_COUNT),
                                TotalCount = group.Where(i => i.SHOP_DEPARTMENT_ID == group.Key.SHOP_DEPARTMENT_ID).Sum(m => m.TOTAL_COUNT)
                            }).ToList();
                        }
                        //按查询班组排名
                        if (typeIndex == 1)
                        {
                            // Type 1 treats the keyword as a shop department ID and groups that
                            // shop's records by team, ranking its teams.
                            departmentCompletionGroup = departmentCompletionList.Where(m => m.TEAM_ID.HasValue && m.SHOP_DEPARTMENT_ID.HasValue && m.SHOP_DEPARTMENT_ID == Guid.Parse(filter.Keyword.ToString()))
                            .GroupBy(t => new { t.TEAM_ID, t.TEAM_NAME }).Select(group => new GroupbyDepartmentId
                            {
                                departmentId = group.Key.TEAM_ID,
                                departmentName = group.Key.TEAM_NAME,
                                doneCount = group.Where(i => i.TEAM_ID == group.Key.TEAM_ID).Sum(m => m.FINISH_COUNT),
                                TotalCount = group.Where(i => i.TEAM_ID == group.Key.TEAM_ID).Sum(m => m.TOTAL_COUNT)
                            }).ToList();
                        }
                        //按查询工种排名
                        if (typeIndex == 2)
                        {
                            // Type 2 uses the department's PARENT_ID as the shop filter and groups
                            // by team. This ranks the requested unit alongside the other teams of
                            // its parent.
                            departmentCompletionGroup = departmentCompletionList.Where(m => m.TEAM_ID.HasValue && m.SHOP_DEPARTMENT_ID == departmentInfo.PARENT_ID)
                            .GroupBy(t => new { t.TEAM_ID, t.TEAM_NAME }).Select(group => new GroupbyDepartmentId
                            {
                                departmentId = group.Key.TEAM_ID,
                                departmentName = group.Key.TEAM_NAME,
                                doneCount = group.Where(i => i.TEAM_ID == group.Key.TEAM_ID).Sum(m => m.FINISH_COUNT),
                                TotalCount = group.Where(i => i.TEAM_ID == group.Key.TEAM_ID).Sum(m => m.TOTAL_COUNT)
                            }).ToList();
                        }

                        if (departmentCompletionGroup != null && departmentCompletionGroup.Any())
                        {
                            foreach (var item in departmentCompletionGroup)
                            {
                                // The TEAM_* fields hold whichever unit was grouped, which is a
                                // shop for types 3 and 0. Post and handover counts are always zero
                                // here.
                                NewItem = new T_FM_DEPARTMENT_COMPLETION_SORT();
                                NewItem.TEAM_ID = item.departmentId;
                                NewItem.TEAM_NAME = item.departmentName;
                                NewItem.TEAM_FINISH_COUNT = item.doneCount;
                                NewItem.TEAM_TOTAL_COUNT = item.TotalCount;
                                NewItem.POST_FINISH_COUNT = 0;
                                NewItem.POST_TOTAL_COUNT = 0;
                                NewItem.HANDOVER_FINISH_COUNT = 0;
                                NewItem.HANDOVER_TOTAL_COUNT = 0;
                                sortList.Add(NewItem);
                            }
                        }

                        foreach (var item in sortList)
                        {
                            // A zero total gets a ratio of 0 rather than dividing, which keeps NaN
                            // or infinity out of the sort key.
                            if (item.TEAM_TOTAL_COUNT == 0)
                            {
                                item.CALC = 0;
                            }
                            else
                            {
                                // Casting before dividing keeps the fraction; for example, 3
                                // finished of 4 total gives 0.75.
                                var cal = ((double)item.TEAM_FINISH_COUNT / item.TEAM_TOTAL_COUNT);
                                item.CALC = (double)cal;
                            }
                        }
                        //取TOP8
                        var top8list = sortList.OrderByDescending(t => t.CALC).Take(8).ToList();
                        //序号
                        int k = 1;
                        // NUM runs 1, 2, 3… in descending ratio order. Because OrderByDescending
                        // is stable, tied ratios keep their grouping order.
                        foreach (var item in top8list)
                        {
                            item.NUM = k;
                            k = k + 1;
                        }
                        // Holds at most eight items, fewer when fewer units were grouped.
                        return top8list;
                    }
                }
                // Reached only when the keyword is empty or no department matches it, so sortList
                // is still empty here.
                return sortList;

            }, OperationType.Read);
        }
    }
}
