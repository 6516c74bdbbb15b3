/*
 * Builds team completion rankings for BI statistics: both methods read non-deleted completion
 * records of the session's organization, group them by team, sum finished and total counts, and
 * rank teams by finished/total ratio. The first method chooses which records count from the type
 * of one department identified by the keyword. The second collects every team under departments of
 * a given mine type. Both then share the same steps: build sort rows, compute CALC, order
 * descending, cut the list, and number the rows from 1.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Services;
using NORNEZA.Infrastructure.Api;
using AppContext = NORNEZA.Infrastructure.Api.AppContext;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Autofac;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using System.Collections;
using NORNEZA.BaseData.Domain.Enum.FM;
namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    /// <summary>
    /// BI官方统计
    /// </summary>
    public partial class BIStatiscialAnalysisController : AuthorizeApiController<T_FM_NOTIFICATION_TASK>
    {
        /// <summary>
        /// Keyword must hold a department ID as a Guid string; a non-Guid value makes Guid.Parse
        /// throw, while an empty keyword or an unknown ID returns an empty list. The department's
        /// DEPARTMENT_TYPE picks the record filter, and only types 0 to 3 produce rows.
        /// </summary>
        public IEnumerable<T_FM_DEPARTMENT_COMPLETION_SORT> GetModelLocationBiList(KeywordFilter filter)
        {
            if (string.IsNullOrEmpty(filter.Keyword)) return new List<T_FM_DEPARTMENT_COMPLETION_SORT>();//默认是按 车队来排名/根据管理职能的井可以全查询出来
            var departmentInfo = GetEntity<T_FM_DEPARTMENT>(t => t.ID == Guid.Parse(filter.Keyword.ToString()));
            if (departmentInfo == null) return new List<T_FM_DEPARTMENT_COMPLETION_SORT>();
            var result = new List<T_FM_DEPARTMENT_COMPLETION_SORT>();
            // Loads all non-deleted completion rows for the organization into memory, so the
            // type-specific filters below run as in-memory LINQ.
            var modelLocationList = GetEntities<T_FM_DEPARTMENT_COMPLETION>(r => r.IS_DELETED == false, new BaseFilter(AppContext.CurrentSession.OrgId.Value)).ToList();
            List<GroupbyDepartmentId> resultList = new List<GroupbyDepartmentId>();
            List<T_FM_DEPARTMENT_COMPLETION_SORT> lstResut = new List<T_FM_DEPARTMENT_COMPLETION_SORT>();
            var dType = 3;
            dType = departmentInfo.DEPARTMENT_TYPE;
            // Type 3 keeps records whose SHOP_DEPARTMENT_ID is the keyword department itself.
            if (dType == 3)
            {
                // Grouping uses both TEAM_ID and TEAM_NAME, so one team ID stored under two names
                // gives two ranked rows. Records with no TEAM_ID form a group whose departmentId
                // is null.
                resultList = modelLocationList.Where(m => m.SHOP_DEPARTMENT_ID == Guid.Parse(filter.Keyword.ToString()))
                                              .GroupBy(t => new { t.TEAM_ID, t.TEAM_NAME })
                                              .Select(group => new GroupbyDepartmentId()
                                              {
                                                  departmentId = group.Key.TEAM_ID,
                                                  departmentName = group.Key.TEAM_NAME,
                                                  doneCount = group.Where(i => i.TEAM_ID == group.Key.TEAM_ID).Sum(m => m.FINISH_COUNT),
                                                  TotalCount = group.Where(i => i.TEAM_ID == group.Key.TEAM_ID).Sum(m => m.TOTAL_COUNT),
                                              })
                                              .ToList();
            }
            // Type 0 matches on DEPARTMENT_ID, and only records that also carry a
            // SHOP_DEPARTMENT_ID are kept.
            if (dType == 0)
            {
                resultList = modelLocationList.Where(m => m.SHOP_DEPARTMENT_ID.HasValue && m.DEPARTMENT_ID == Guid.Parse(filter.Keyword.ToString()))
                                              .GroupBy(t => new { t.TEAM_ID, t.TEAM_NAME })
                                              .Select(group => new GroupbyDepartmentId()
                                              {
                                                  departmentId = group.Key.TEAM_ID,
                                                  departmentName = group.Key.TEAM_NAME,
                                                  doneCount = group.Where(i => i.TEAM_ID == group.Key.TEAM_ID).Sum(m => m.FINISH_COUNT),
                                                  TotalCount = group.Where(i => i.TEAM_ID == group.Key.TEAM_ID).Sum(m => m.TOTAL_COUNT),
                                              })
                                              .ToList();
            }
            // Type 1 uses the same shop match as type 3 but drops records without a TEAM_ID, so no
            // null-team group appears.
            if (dType == 1)
            {
                resultList = modelLocationList.Where(m => m.TEAM_ID.HasValue && m.SHOP_DEPARTMENT_ID == Guid.Parse(filter.Keyword.ToString()))
                                              .GroupBy(t => new { t.TEAM_ID, t.TEAM_NAME })
                                              .Select(group => new GroupbyDepartmentId()
                                              {
                                                  departmentId = group.Key.TEAM_ID,
                                                  departmentName = group.Key.TEAM_NAME,
                                                  doneCount = group.Where(i => i.TEAM_ID == group.Key.TEAM_ID).Sum(m => m.FINISH_COUNT),
                                                  TotalCount = group.Where(i => i.TEAM_ID == group.Key.TEAM_ID).Sum(m => m.TOTAL_COUNT),
                                              })
                                              .ToList();
            }
            // Type 2 ranks the teams of the parent: records are matched against the department's
            // PARENT_ID instead of the keyword.
            if (dType == 2)
            {
                resultList = modelLocationList.Where(m => m.TEAM_ID.HasValue && m.SHOP_DEPARTMENT_ID == departmentInfo.PARENT_ID)
                                  .GroupBy(t => new { t.TEAM_ID, t.TEAM_NAME })
                                  .Select(group => new GroupbyDepartmentId()
                                  {
                                      departmentId = group.Key.TEAM_ID,
                                      departmentName = group.Key.TEAM_NAME,
                                      doneCount = group.Where(i => i.TEAM_ID == group.Key.TEAM_ID).Sum(m => m.FINISH_COUNT),
                                      TotalCount = group.Where(i => i.TEAM_ID == group.Key.TEAM_ID).Sum(m => m.TOTAL_COUNT),
                                  })
                                  .ToList();
            }
            // Each group becomes one sort row with only the team counts filled. Post and handover
            // counts are set to zero and take no part in the ranking.
            if (resultList != null && resultList.Any())
            {
                foreach (GroupbyDepartmentId item in resultList)
                {
                    var entity = new T_FM_DEPARTMENT_COMPLETION_SORT();
                    entity.TEAM_ID = item.departmentId;
                    entity.TEAM_NAME = item.departmentName;
                    entity.TEAM_FINISH_COUNT = item.doneCount;
                    entity.TEAM_TOTAL_COUNT = item.TotalCount;
                    entity.POST_FINISH_COUNT = 0;
                    entity.POST_TOTAL_COUNT = 0;
                    entity.HANDOVER_FINISH_COUNT = 0;
                    entity.HANDOVER_TOTAL_COUNT = 0;
                    result.Add(entity);
                }
            }
            // CALC is the completion ratio. For example, 3 finished of 4 total gives 0.75. A zero
            // total gives 0 instead of dividing by zero.
            foreach (var item in result)
            {
                if (item.TEAM_TOTAL_COUNT == 0)
                {
                    item.CALC = 0;
                }
                else
                {
                    var popcc = (double)item.TEAM_FINISH_COUNT / (double)item.TEAM_TOTAL_COUNT;
                    item.CALC = popcc;
                }
            }
            // OrderByDescending is a stable sort, so teams with equal ratios keep their grouping
            // order. At most 8 teams are returned.
            lstResut = result.OrderByDescending(t => t.CALC).Take(8).ToList();
            // NUM is the rank shown to the caller, starting at 1 for the highest ratio.
            var num = 1;
            foreach (var item in lstResut)
            {
                item.NUM = num;
                num++;
            }
            return lstResut;
        }
        /// <summary>
        /// Keyword here is a mine type parsed with int.Parse, so non-numeric text throws.
        /// Parameter1, when given, sets how many top teams are returned in place of the default 8.
        /// </summary>
        public IEnumerable<T_FM_DEPARTMENT_COMPLETION_SORT> GetModelLocationBiList_new(KeywordFilter filter)
        {
            var orgId = AppContext.CurrentSession.OrgId.Value;
            List<Guid> departmentIds = new List<Guid>();
            List<GroupbyDepartmentId> resultList = new List<GroupbyDepartmentId>();
            List<T_FM_DEPARTMENT_COMPLETION_SORT> result = new List<T_FM_DEPARTMENT_COMPLETION_SORT>();
            if (string.IsNullOrEmpty(filter.Keyword)) return result;//默认是按 车队来排名/根据管理职能的井可以全查询出来
            // Every department of the organization with this MineType is included, and their IDs
            // become the scope for the team lookup.
            var departmentInfo = GetEntities<T_FM_DEPARTMENT>(t => t.MineType == int.Parse(filter.Keyword.ToString()), new BaseFilter(orgId)).ToList();
            if (departmentInfo == null || !departmentInfo.Any()) return result;
            departmentIds = departmentInfo.Select(t => t.ID).ToList();
            var conditionFilter = new BaseFilter(orgId);
            // Only the ID and DEPARTMENT_ID columns are requested, because the team rows are used
            // just to collect team IDs.
            conditionFilter.SelectField = new List<string> { "ID", "DEPARTMENT_ID" };
            // Keeps non-deleted teams whose DEPARTMENT_ID is one of the matched departments.
            var teamInfo = GetEntities<T_FM_TEAM>(t => t.IS_DELETED == false && departmentIds.Contains(t.DEPARTMENT_ID.Value), conditionFilter);
            var teamIds = teamInfo.Select(t => t.ID);
            var modelLocationList = GetEntities<T_FM_DEPARTMENT_COMPLETION>(r => r.IS_DELETED == false, new BaseFilter(orgId)).ToList();
            if (teamIds != null && teamIds.Any())
            {
                // A completion record counts only when its TEAM_ID is one of the collected teams.
                // Grouping is again by ID and name, and the counts are summed per group.
                resultList = modelLocationList.Where(m => m.TEAM_ID.HasValue && teamIds.Contains(m.TEAM_ID.Value))
                                                  .GroupBy(t => new { t.TEAM_ID, t.TEAM_NAME })
                                                  .Select(group => new GroupbyDepartmentId()
                                                  {
                                                      departmentId = group.Key.TEAM_ID,
                                                      departmentName = group.Key.TEAM_NAME,
                                                      doneCount = group.Where(i => i.TEAM_ID == group.Key.TEAM_ID).Sum(m => m.FINISH_COUNT),
                                                      TotalCount = group.Where(i => i.TEAM_ID == group.Key.TEAM_ID).Sum(m => m.TOTAL_COUNT),
                                                  })
                                                  .ToList();
            }
            // Builds the sort rows the same way as the first method: team counts are copied over
            // and the other counts are zeroed.
            if (resultList != null && resultList.Any())
            {
                foreach (GroupbyDepartmentId item in resultList)
                {
                    var entity = new T_FM_DEPARTMENT_COMPLETION_SORT();
                    entity.TEAM_ID = item.departmentId;
                    entity.TEAM_NAME = item.departmentName;
                    entity.TEAM_FINISH_COUNT = item.doneCount;
                    entity.TEAM_TOTAL_COUNT = item.TotalCount;
                    entity.POST_FINISH_COUNT = 0;
                    entity.POST_TOTAL_COUNT = 0;
                    entity.HANDOVER_FINISH_COUNT = 0;
                    entity.HANDOVER_TOTAL_COUNT = 0;
                    result.Add(entity);
                }
            }

            // Uses the same ratio rule as above. For example, 0 finished of 5 gives 0, and a zero
            // total also gives 0.
            foreach (var item in result)
            {
                if (item.TEAM_TOTAL_COUNT == 0)
                {
                    item.CALC = 0;
                }
                else
                {
                    var popcc = (double)item.TEAM_FINISH_COUNT / (double)item.TEAM_TOTAL_COUNT;
                    item.CALC = popcc;
                }
            }
            // The default cut is the top 8. When Parameter1 is present, the list is re-sorted from
            // the full result and cut to that many instead, so "20" returns up to 20 teams and a
            // negative number yields an empty list.
            var lstResut = result.OrderByDescending(t => t.CALC).Take(8).ToList();
            if (!string.IsNullOrEmpty(filter.Parameter1))
            {
                var noNum = int.Parse(filter.Parameter1.ToString());
                lstResut = result.OrderByDescending(t => t.CALC).Take(noNum).ToList();
            }

            // Ranks are numbered from 1 in ratio order after the cut.
            var num = 1;
            foreach (var item in lstResut)
            {
                item.NUM = num;
                num++;
            }
            return lstResut;
        }
    }
}
