/*
 * Ranks the units under one department by work-ticket completion rate and returns the top eight.
 * It looks up the department whose ID is in the keyword, loads every non-deleted completion row
 * for the session's organisation, and picks a grouping from the department's type: by shop
 * department for types 3 and 0, by team for types 1 and 2. Each group's on-time, overdue and total
 * counts are summed into a new completion row. A ratio is then computed for each row, and the rows
 * are sorted, cut to eight and numbered.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Autofac;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    public partial class BIStatiscialAnalysisController : AuthorizeApiController<T_FM_NOTIFICATION_TASK>
    {
        [HttpPost]
        [Route("GetJobCompletionSortOld")]
        public JsonActionResult<List<T_FM_WORK_TICKET_COMPLETION>> GetJobCompletionSortOld([FromBody] NORNEZA.Infrastructure.Core.KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // The default of 3 is only a starting value: it is overwritten from the department
                // record before any branch reads it.
                int type = 3;
                List<GroupbyDepartmentId> groupList = new List<GroupbyDepartmentId>() { };
                List<T_FM_WORK_TICKET_COMPLETION> retVal = new List<T_FM_WORK_TICKET_COMPLETION>() { };
                // A null or empty keyword returns an empty list without touching the database.
                if (string.IsNullOrEmpty(filter.Keyword))
                {
                    return retVal;
                }
                // Guid.Parse throws a FormatException for a keyword that is not in GUID form.
                T_FM_DEPARTMENT departmentInfo = GetEntity<T_FM_DEPARTMENT>(t => t.ID == Guid.Parse(filter.Keyword.ToString()));
                if (departmentInfo == null)
                {
                    return retVal;
                }
                type = departmentInfo.DEPARTMENT_TYPE;
                // Nullable .Value throws InvalidOperationException when the session carries no
                // organisation.
                Guid orgId = NORNEZA.Infrastructure.Api.AppContext.CurrentSession.OrgId.Value;
                // All rows for the organisation are loaded into memory, and the type branches
                // below filter them there.
                var searchSource = GetEntities<NORNEZA.BaseData.Domain.Entities.FM.T_FM_WORK_TICKET_COMPLETION>(t => !t.IS_DELETED,
                    new BaseFilter(orgId)).ToList();
                // Type 3 applies no keyword filter, so every shop department in the organisation
                // is ranked.
                if (type == 3)
                {
                    groupList = searchSource.
                        Where(m => m.SHOP_DEPARTMENT_ID != null)
                        .GroupBy(t => new { t.SHOP_DEPARTMENT_ID, t.SHOP_DEPARTMENT_NAME })
                        .Select(group => new GroupbyDepartmentId { departmentId = group.Key.SHOP_DEPARTMENT_ID, departmentName = group.Key.SHOP_DEPARTMENT_NAME, doneCount = group.Where(i => i.SHOP_DEPARTMENT_ID == group.Key.SHOP_DEPARTMENT_ID).Sum(m => m.ONTIME_COUNT), timeOverCount = group.Where(i => i.SHOP_DEPARTMENT_ID == group.Key.SHOP_DEPARTMENT_ID).Sum(m => m.OVER_FINISH_COUNT), TotalCount = group.Where(i => i.SHOP_DEPARTMENT_ID == group.Key.SHOP_DEPARTMENT_ID).Sum(m => m.TOTAL_COUNT) }).ToList();
                }
                // Type 0 keeps only rows whose DEPARTMENT_ID is the requested department, but
                // still groups them per shop department.
                if (type == 0)
                {
                    groupList = searchSource.
                        Where(m => m.SHOP_DEPARTMENT_ID != null && m.DEPARTMENT_ID == Guid.Parse(filter.Keyword.ToString()))
                        .GroupBy(t => new { t.SHOP_DEPARTMENT_ID, t.SHOP_DEPARTMENT_NAME })
                        .Select(group => new GroupbyDepartmentId { departmentId = group.Key.SHOP_DEPARTMENT_ID, departmentName = group.Key.SHOP_DEPARTMENT_NAME, doneCount = group.Where(i => i.SHOP_DEPARTMENT_ID == group.Key.SHOP_DEPARTMENT_ID).Sum(m => m.ONTIME_COUNT), timeOverCount = group.Where(i => i.SHOP_DEPARTMENT_ID == group.Key.SHOP_DEPARTMENT_ID).Sum(m => m.OVER_FINISH_COUNT), TotalCount = group.Where(i => i.SHOP_DEPARTMENT_ID == group.Key.SHOP_DEPARTMENT_ID).Sum(m => m.TOTAL_COUNT) }).ToList();
                }
                // Type 1 treats the keyword as a shop department and ranks its teams.
                if (type == 1)
                {
                    //车间每个班组的数据
                    groupList = searchSource.
                        Where(m => m.TEAM_ID != null && m.SHOP_DEPARTMENT_ID == Guid.Parse(filter.Keyword.ToString()))
                        .GroupBy(t => new { t.TEAM_ID, t.TEAM_NAME })
                        .Select(group => new GroupbyDepartmentId { departmentId = group.Key.TEAM_ID, departmentName = group.Key.TEAM_NAME, doneCount = group.Where(i => i.TEAM_ID == group.Key.TEAM_ID).Sum(m => m.ONTIME_COUNT), timeOverCount = group.Where(i => i.TEAM_ID == group.Key.TEAM_ID).Sum(m => m.OVER_FINISH_COUNT), TotalCount = group.Where(i => i.TEAM_ID == group.Key.TEAM_ID).Sum(m => m.TOTAL_COUNT) }).ToList();
                }
                // Type 2 matches on the department's PARENT_ID, so the requested unit's sibling
                // teams under the same shop are ranked. Any type other than 0 to 3 leaves
                // groupList empty, and the method returns an empty list.
                if (type == 2)
                {
                    //车间每个班组的数据
                    groupList = searchSource.
                        Where(m => m.TEAM_ID != null && m.SHOP_DEPARTMENT_ID == departmentInfo.PARENT_ID)
                        .GroupBy(t => new { t.TEAM_ID, t.TEAM_NAME })
                        .Select(group => new GroupbyDepartmentId { departmentId = group.Key.TEAM_ID, departmentName = group.Key.TEAM_NAME, doneCount = group.Where(i => i.TEAM_ID == group.Key.TEAM_ID).Sum(m => m.ONTIME_COUNT), timeOverCount = group.Where(i => i.TEAM_ID == group.Key.TEAM_ID).Sum(m => m.OVER_FINISH_COUNT), TotalCount = group.Where(i => i.TEAM_ID == group.Key.TEAM_ID).Sum(m => m.TOTAL_COUNT) }).ToList();
                }
                if (groupList != null && groupList.Any())
                {
                    foreach (GroupbyDepartmentId item in groupList)
                    {
                        T_FM_WORK_TICKET_COMPLETION groupItem = new T_FM_WORK_TICKET_COMPLETION();
                        // TEAM_ID and TEAM_NAME carry either a team or a shop department,
                        // depending on which branch built groupList.
                        groupItem.TEAM_ID = item.departmentId;
                        groupItem.TEAM_NAME = item.departmentName;
                        // FINISH_COUNT receives the summed ONTIME_COUNT values.
                        groupItem.FINISH_COUNT = item.doneCount;
                        groupItem.OVER_FINISH_COUNT = item.timeOverCount;
                        groupItem.TOTAL_COUNT = item.TotalCount;
                        // For example, a total of 10 with 6 on time and 2 overdue gives 2 waiting.
                        groupItem.WAITTING_COUNT = item.TotalCount - item.doneCount - item.timeOverCount;
                        retVal.Add(groupItem);
                    }
                }
                foreach (T_FM_WORK_TICKET_COMPLETION calcitem in retVal)
                {
                    // With a zero total, the division would yield NaN or infinity, so the rate is
                    // pinned to 0 instead.
                    if (calcitem.TOTAL_COUNT == 0)
                    {
                        calcitem.CALC = 0;
                    }
                    else
                    {
                        // The casts force floating-point division, so (6 + 2) / 10 gives 0.8
                        // rather than 0.
                        double calc = ((double)calcitem.FINISH_COUNT + (double)calcitem.OVER_FINISH_COUNT) / calcitem.TOTAL_COUNT;
                        calcitem.CALC = calc;
                    }
                }
                // OrderByDescending is stable, so groups with equal rates keep their grouping
                // order. Fewer than eight groups are all returned.
                var top8 = retVal.OrderByDescending(t => t.CALC).Take(8).ToList();
                var i = 1;
                foreach (T_FM_WORK_TICKET_COMPLETION item in top8)
                {
                    // NUM is a 1-based rank within the returned list.
                    item.NUM = i;
                    i = i + 1;
                }
                return top8;
            });
        }
    }
}
