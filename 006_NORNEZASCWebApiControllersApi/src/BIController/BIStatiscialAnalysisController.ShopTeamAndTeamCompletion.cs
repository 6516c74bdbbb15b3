/*
 * Computes completion figures for job-activity forms, either for a department chosen by ID or for
 * a team chosen by name. Both methods load the current organisation's non-deleted completion rows
 * into memory and sum finished and total counts per group. They then fold those sums into
 * T_FM_DEPARTMENT_COMPLETION_SORT rows, whose CALC and CALC_LICENSE hold finished-to-total ratios.
 * GetShopTeamCompletion picks its row filter from the department's DEPARTMENT_TYPE and returns at
 * most eight rows ranked by CALC. GetTeamCompletion returns its rows unranked and unnumbered.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Api;
using AppContext = NORNEZA.Infrastructure.Api.AppContext;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Autofac.Core.Activators.Reflection;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    public partial class BIStatiscialAnalysisController : Utility.AuthorizeApiController<T_FM_NOTIFICATION_TASK>
    {
      
        public List<T_FM_DEPARTMENT_COMPLETION_SORT> GetShopTeamCompletion(KeywordFilter filter)
        {
            var result = new List<GroupbyDepartmentId>();
            var sortList = new List<T_FM_DEPARTMENT_COMPLETION_SORT>();
            // An empty keyword or a keyword that names no department returns an empty list. A
            // non-empty keyword that is not a GUID makes Guid.Parse throw instead.
            if (String.IsNullOrEmpty(filter.Keyword))
            {
                return sortList;
            }

            //查询当前部门
            var departmentInfo = GetEntity<T_FM_DEPARTMENT>(t=>t.ID == Guid.Parse(filter.Keyword.ToString()));
            if (departmentInfo == null)
            {
                return sortList;
            }
            // Selects which of the four filters below runs. A type other than 0 to 3 leaves result
            // empty, so the method returns an empty list.
            int departmentType = departmentInfo.DEPARTMENT_TYPE;
          
            var orgId = AppContext.CurrentSession.OrgId.Value;
            // ToList reads every non-deleted completion row of the organisation, so the branch
            // filters and grouping below run in memory.
            var sortQuery = GetEntities<T_FM_JOB_ACTIVITY_COMPLETION>(t => t.IS_DELETED == false,
              new BaseFilter(orgId)).ToList();
            if(departmentType == 3)
            {
                 // Type 3 takes rows whose shop department is this department's parent and whose
                 // department is this department itself, summed per form name.
                 result = sortQuery.Where(m =>
                  m.SHOP_DEPARTMENT_ID== departmentInfo.PARENT_ID && m.DEPARTMENT_ID== departmentInfo.ID)
                  .GroupBy(i => i.FORM_NAME).Select(group => new GroupbyDepartmentId()
                  {
                      formName = group.Key,
                      departmentName = departmentInfo.NAME,
                      doneCount = group.Where(i => i.FORM_NAME == group.Key).Sum(m => m.FINISH_COUNT),
                      TotalCount = group.Where(i => i.FORM_NAME == group.Key).Sum(m => m.TOTAL_COUNT),
                  }).ToList();
            }
            // Type 0 takes rows for this department that carry any shop department.
            if (departmentType == 0)
            {
                result = sortQuery.Where(m =>
                m.SHOP_DEPARTMENT_ID != null && m.DEPARTMENT_ID == Guid.Parse(filter.Keyword.ToString())).GroupBy(i => i.FORM_NAME).Select(group => new GroupbyDepartmentId()
                {
                    formName = group.Key,
                    departmentName = departmentInfo.NAME,
                    doneCount = group.Where(i => i.FORM_NAME == group.Key).Sum(m => m.FINISH_COUNT),
                    TotalCount = group.Where(i => i.FORM_NAME == group.Key).Sum(m => m.TOTAL_COUNT),
                }).ToList();
            }
            // Type 1 takes team rows whose shop department is this department.
            if (departmentType == 1)
            {
                result = sortQuery.Where(m =>
                m.TEAM_ID != null && m.SHOP_DEPARTMENT_ID == Guid.Parse(filter.Keyword.ToString())).GroupBy(i => i.FORM_NAME).Select(group => new GroupbyDepartmentId()
                {
                    formName = group.Key,
                    departmentName = departmentInfo.NAME,
                    doneCount = group.Where(i => i.FORM_NAME == group.Key).Sum(m => m.FINISH_COUNT),
                    TotalCount = group.Where(i => i.FORM_NAME == group.Key).Sum(m => m.TOTAL_COUNT),
                }).ToList();
            }
            // Type 2 takes team rows under the parent shop department, so every team under that
            // parent is counted together under this department's name.
            if (departmentType == 2)
            {
                result = sortQuery.Where(m =>
                m.TEAM_ID != null && m.SHOP_DEPARTMENT_ID == departmentInfo.PARENT_ID).GroupBy(i => i.FORM_NAME).Select(group => new GroupbyDepartmentId()
                {
                    formName = group.Key,
                    departmentName = departmentInfo.NAME,
                    doneCount = group.Where(i => i.FORM_NAME == group.Key).Sum(m => m.FINISH_COUNT),
                    TotalCount = group.Where(i => i.FORM_NAME == group.Key).Sum(m => m.TOTAL_COUNT),
                }).ToList();
            }

            if (result != null && result.Any())
            {
                // Every entry carries departmentInfo.NAME, so this yields one summary row. Team
                // counts come from the form name TranslateCode returns for the first literal and
                // post counts from the second. Forms with any other name are left out of both.
                var resTotal = result.GroupBy(m => m.departmentName).Select(m => new T_FM_DEPARTMENT_COMPLETION_SORT
                {
                    TEAM_ID = Guid.Empty,
                    TEAM_NAME = m.Key,
                    TEAM_FINISH_COUNT = m.Where(m => m.formName == TranslateCode("工班")).Sum(m => m.doneCount),
                    TEAM_TOTAL_COUNT = m.Where(m => m.formName == TranslateCode("工班")).Sum(m => m.TotalCount),
                    POST_FINISH_COUNT = m.Where(m => m.formName == TranslateCode("岗位")).Sum(m => m.doneCount),
                    POST_TOTAL_COUNT = m.Where(m => m.formName == TranslateCode("岗位")).Sum(m => m.TotalCount)
                }).ToList();


                foreach (var m in resTotal)
                {
                    // Copies the summary into a fresh row with handover counts fixed at zero.
                    var num = new T_FM_DEPARTMENT_COMPLETION_SORT();
                    num.TEAM_ID = m.TEAM_ID;
                    num.TEAM_NAME = m.TEAM_NAME;
                    num.TEAM_FINISH_COUNT = m.TEAM_FINISH_COUNT;
                    num.TEAM_TOTAL_COUNT = m.TEAM_TOTAL_COUNT;
                    num.POST_FINISH_COUNT = m.POST_FINISH_COUNT;
                    num.POST_TOTAL_COUNT = m.POST_TOTAL_COUNT;
                    num.HANDOVER_FINISH_COUNT = 0;
                    num.HANDOVER_TOTAL_COUNT = 0;
                    // A zero total gives a ratio of 0 rather than a division by zero. For example,
                    // 30 finished of 40 gives CALC 0.75.
                    if (m.TEAM_TOTAL_COUNT == 0)
                    {
                        num.CALC = 0;
                    }
                    else
                    {
                        var calc = (double)m.TEAM_FINISH_COUNT / (double)m.TEAM_TOTAL_COUNT;
                        num.CALC = calc;
                    }

                    // CALC_LICENSE is the same zero-guarded ratio for the post forms.
                    if (m.POST_TOTAL_COUNT == 0)
                    {
                        num.CALC_LICENSE = 0;
                    }
                    else
                    {
                        var calc = (double)m.POST_FINISH_COUNT / (double)m.POST_TOTAL_COUNT;
                        num.CALC_LICENSE = calc;
                    }
                    sortList.Add(num);
                }
            }

            // Ranks by team ratio, highest first, and keeps at most eight. OrderByDescending is
            // stable, so ties keep their insertion order.
            var res = sortList.OrderByDescending(m => m.CALC).Take(8).ToList();

            // Numbers the ranked rows from 1. For example, ratios 0.9, 0.75 and 0.4 get NUM 1, 2
            // and 3.
            var i = 1;
            foreach (var m in res)
            {
                m.NUM = i;
                i++;
            }
            return res;
        }

        /// <summary>
        /// The keyword is a team name compared exactly with TEAM_NAME. A null keyword makes
        /// ToString throw.
        /// </summary>
        public List<T_FM_DEPARTMENT_COMPLETION_SORT> GetTeamCompletion(KeywordFilter filter)
        {
            var result = new List<GroupbyDepartmentId>();
            
            var sortList = new List<T_FM_DEPARTMENT_COMPLETION_SORT>();
            var orgId = AppContext.CurrentSession.OrgId.Value;
            var sortQuery = GetEntities<T_FM_JOB_ACTIVITY_COMPLETION>(t => t.IS_DELETED == false && t.TEAM_NAME == filter.Keyword.ToString(),
               new BaseFilter(orgId)).ToList();

                // Every loaded row has TEAM_NAME equal to the keyword, so this produces at most
                // one group whose formName and departmentName are both the keyword.
                result = sortQuery
              .GroupBy(m => m.TEAM_NAME)
              .Select(group => new GroupbyDepartmentId
              {
                  formName = group.Key,
                  departmentName = filter.Keyword.ToString(),
                  doneCount = group.Where(i => i.TEAM_NAME == group.Key).Sum(m => m.FINISH_COUNT),
                  TotalCount = group.Where(i => i.TEAM_NAME == group.Key).Sum(m => m.TOTAL_COUNT),
              }).ToList();
           

            // When no rows match, result stays empty and the method returns an empty list.
            if (result != null && result.Any())
            {
                // Only team counts are projected here, so the post counts keep their defaults. The
                // copy below also leaves TEAM_ID at its default.
                var resTotal = result.GroupBy(m => m.departmentName).Select(m => new T_FM_DEPARTMENT_COMPLETION_SORT
                {
                    TEAM_ID = Guid.Empty,
                    TEAM_NAME = m.Key,
                    TEAM_FINISH_COUNT = m.Where(m => m.formName == filter.Keyword.ToString()).Sum(m => m.doneCount),     
                    TEAM_TOTAL_COUNT = m.Where(m => m.formName == filter.Keyword.ToString()).Sum(m => m.TotalCount)
                }).ToList();

                foreach (var m in resTotal)
                {
                    var num = new T_FM_DEPARTMENT_COMPLETION_SORT();
                    num.TEAM_NAME = m.TEAM_NAME;
                    num.TEAM_FINISH_COUNT = m.TEAM_FINISH_COUNT;
                    num.TEAM_TOTAL_COUNT = m.TEAM_TOTAL_COUNT;
                    num.POST_FINISH_COUNT = m.POST_FINISH_COUNT;
                    num.POST_TOTAL_COUNT = m.POST_TOTAL_COUNT;
                    num.HANDOVER_FINISH_COUNT = 0;
                    num.HANDOVER_TOTAL_COUNT = 0;
                    // Uses the same zero-guarded ratios as GetShopTeamCompletion. For example, 0
                    // finished of 0 gives CALC 0.
                    if (m.TEAM_TOTAL_COUNT == 0)
                    {
                        num.CALC = 0;
                    }
                    else
                    {
                        var calc = (double)m.TEAM_FINISH_COUNT / (double)m.TEAM_TOTAL_COUNT;
                        num.CALC = calc;
                    }

                    if (m.POST_TOTAL_COUNT == 0)
                    {
                        num.CALC_LICENSE = 0;
                    }
                    else
                    {
                        var calc = (double)m.POST_FINISH_COUNT / (double)m.POST_TOTAL_COUNT;
                        num.CALC_LICENSE = calc;
                    }
                    sortList.Add(num);
                }
            }
            
            // Unlike GetShopTeamCompletion, these rows are not sorted, not trimmed to eight and
            // not numbered.
            return sortList;
        }
    }
}
