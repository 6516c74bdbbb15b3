/*
 * Builds a ranking of up to eight workshops or teams by job-activity completion for the department
 * whose Guid arrives as the filter keyword. The department's type picks how the organisation's
 * non-deleted completion records are filtered and grouped by unit and form name. A second grouping
 * splits each unit's summed counts between two literal form names. Two ratios are then computed
 * per unit, with a zero total giving 0. Units are ranked by the mean of both ratios, cut to eight
 * and numbered from 1.
 */
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    /// <summary>
    /// 统计分析
    /// </summary>
    public partial class BIStatiscialAnalysisController : NORNEZA.Utility.AuthorizeApiController<NORNEZA.BaseData.Domain.Entities.T_FM_NOTIFICATION_TASK>
    {


        /// <summary>
        /// POST endpoint taking a KeywordFilter whose Keyword must be a department Guid in string
        /// form, since the keyword is passed to Guid.Parse in the lookup and in two of the
        /// branches.
        /// </summary>
        [HttpPost]
        [Route("GetJobDepartmentCompletionSort")]
        public NORNEZA.Infrastructure.Core.JsonActionResult<List<T_FM_DEPARTMENT_COMPLETION_SORT>> GetJobDepartmentCompletionSort([FromBody] NORNEZA.Infrastructure.Core.KeywordFilter filter)
        {
            // The lambda's returned list is what SafeExecute wraps into the JsonActionResult,
            // including the empty list from the early exits.
            return SafeExecute(() =>
            {
                // This starting value is never compared: every path that reaches the branches
                // first overwrites it with the looked-up department's type.
                int? DEPARTMENT_TYPE = 3;

                List<GroupbyDepartmentId>? groupedList = new List<GroupbyDepartmentId>();
                List<T_FM_DEPARTMENT_COMPLETION_SORT> jobSorts = new List<T_FM_DEPARTMENT_COMPLETION_SORT>();
                // A null or empty keyword returns an empty list before any lookup or query.
                if (string.IsNullOrEmpty(filter.Keyword))
                {
                    return jobSorts;
                }

                //判断车间班组筛选情况
                var departmentInfo = base.GetEntity<T_FM_DEPARTMENT>(t => t.ID == Guid.Parse(filter.Keyword.ToString()));

                // An id that matches no department also yields an empty list rather than an error.
                if (departmentInfo == null)
                {
                    return jobSorts;
                }
                // If the stored type is null or outside 0 to 3, no branch below matches,
                // groupedList stays empty and the result is an empty list.
                DEPARTMENT_TYPE = departmentInfo.DEPARTMENT_TYPE;

                // Value on the nullable OrgId throws InvalidOperationException when the session
                // has no organisation.
                Guid orgId = NORNEZA.Infrastructure.Api.AppContext.CurrentSession.OrgId.Value;

                // All non-deleted records of the organisation are materialised here, so the
                // branches below filter and group in memory.
                var groupList = base.GetEntities<T_FM_JOB_ACTIVITY_COMPLETION>(t => t.IS_DELETED == false, new BaseFilter(orgId)).ToList();


                //按车间统计
                if (DEPARTMENT_TYPE == 3)
                {
                    // Type 3 ranks every workshop in the organisation: records without a workshop
                    // id are dropped and the rest are summed per workshop and form name.
                    groupedList = groupList
               .Where(m => m.SHOP_DEPARTMENT_ID != null)
               .GroupBy(t => new
               {
                   t.SHOP_DEPARTMENT_ID,
                   t.SHOP_DEPARTMENT_NAME,
                   t.FORM_NAME
               })
           .Select(group => new GroupbyDepartmentId
           {
               formName = group.Key.FORM_NAME,
               departmentId = group.Key.SHOP_DEPARTMENT_ID,
               departmentName = group.Key.SHOP_DEPARTMENT_NAME,
               doneCount = group.Where(i => i.SHOP_DEPARTMENT_ID == group.Key.SHOP_DEPARTMENT_ID && i.FORM_NAME == group.Key.FORM_NAME).Sum(m => m.FINISH_COUNT),
               TotalCount = group.Where(i => i.SHOP_DEPARTMENT_ID == group.Key.SHOP_DEPARTMENT_ID && i.FORM_NAME == group.Key.FORM_NAME).Sum(m => m.TOTAL_COUNT)
           })
           .ToList();

                }

                // Type 0 still ranks by workshop, but only over records whose DEPARTMENT_ID equals
                // the keyword.
                if (DEPARTMENT_TYPE == 0)
                {
                    groupedList = groupList
         .Where(m => m.SHOP_DEPARTMENT_ID != null && m.DEPARTMENT_ID == Guid.Parse(filter.Keyword.ToString())).GroupBy(t => new
         {
             t.SHOP_DEPARTMENT_ID,
             t.SHOP_DEPARTMENT_NAME,
             t.FORM_NAME
         })
     .Select(group => new GroupbyDepartmentId
     {
         formName = group.Key.FORM_NAME,
         departmentId = group.Key.SHOP_DEPARTMENT_ID,
         departmentName = group.Key.SHOP_DEPARTMENT_NAME,
         doneCount = group.Where(i => i.SHOP_DEPARTMENT_ID == group.Key.SHOP_DEPARTMENT_ID && i.FORM_NAME == group.Key.FORM_NAME).Sum(m => m.FINISH_COUNT),
         TotalCount = group.Where(i => i.SHOP_DEPARTMENT_ID == group.Key.SHOP_DEPARTMENT_ID && i.FORM_NAME == group.Key.FORM_NAME).Sum(m => m.TOTAL_COUNT)
     })
     .ToList();

                }

                // Type 1 treats the selected department as a workshop and ranks the teams whose
                // records carry it as their workshop id.
                if (DEPARTMENT_TYPE == 1)
                {
                                        groupedList = groupList.Where(m => m.TEAM_ID != null && m.SHOP_DEPARTMENT_ID == Guid.Parse(filter.Keyword.ToString()))
                      .GroupBy(t => new
                      {
                          t.TEAM_ID,
                          t.TEAM_NAME,
                          t.FORM_NAME
                      })
                  .Select(group => new GroupbyDepartmentId
                  {
                      formName = group.Key.FORM_NAME,
                      departmentId = group.Key.TEAM_ID,
                      departmentName = group.Key.TEAM_NAME,
                      doneCount = group.Where(i => i.TEAM_ID == group.Key.TEAM_ID && i.FORM_NAME == group.Key.FORM_NAME).Sum(m => m.FINISH_COUNT),
                      TotalCount = group.Where(i => i.TEAM_ID == group.Key.TEAM_ID && i.FORM_NAME == group.Key.FORM_NAME).Sum(m => m.TOTAL_COUNT)
                  })
                  .ToList();               
                }

                // Type 2 treats the selected department as a team and ranks it among its siblings,
                // found through its PARENT_ID workshop; records without a team id are dropped.
                if (DEPARTMENT_TYPE == 2)
                {
                    groupedList = groupList.Where(m => m.TEAM_ID != null && m.SHOP_DEPARTMENT_ID == departmentInfo.PARENT_ID).GroupBy(t => new
                    {
                        t.TEAM_ID,
                        t.TEAM_NAME,
                        t.FORM_NAME
                    })
                .Select(group => new GroupbyDepartmentId
                {
                    formName = group.Key.FORM_NAME,
                    departmentId = group.Key.TEAM_ID,
                    departmentName = group.Key.TEAM_NAME,
                    doneCount = group.Where(i => i.TEAM_ID == group.Key.TEAM_ID && i.FORM_NAME == group.Key.FORM_NAME).Sum(m => m.FINISH_COUNT),
                    TotalCount = group.Where(i => i.TEAM_ID == group.Key.TEAM_ID && i.FORM_NAME == group.Key.FORM_NAME).Sum(m => m.TOTAL_COUNT)
                })
                .ToList();
                }

                // groupedList starts as an empty list, so this check mainly skips the ratio work
                // when a branch found nothing.
                if (groupedList != null && groupedList.Any())
                {
                    // Regroups by unit id and name and splits the sums by form name. Example: rows
                    // (first form 3 done of 4) and (second form 1 of 2) give TEAM 3/4 and POST
                    // 1/2. Rows with any other form name count towards neither pair.
                    List<T_FM_DEPARTMENT_COMPLETION_SORT> sums = groupedList
                                                                   .GroupBy(t => new
                                                                   {
                                                                       t.departmentId,
                                                                       t.departmentName,
                                                                   })
                                                                    .Select(group => new T_FM_DEPARTMENT_COMPLETION_SORT
                                                                    {
                                                                        TEAM_ID = group.Key.departmentId,
                                                                        TEAM_NAME = group.Key.departmentName,
                                                                        TEAM_FINISH_COUNT = group.Where(i => i.departmentId == group.Key.departmentId && i.formName == "一般作业活动记录").Sum(m => m.doneCount),
                                                                        TEAM_TOTAL_COUNT = group.Where(i => i.departmentId == group.Key.departmentId && i.formName == "一般作业活动记录").Sum(m => m.TotalCount),
                                                                        POST_FINISH_COUNT = group.Where(i => i.departmentId == group.Key.departmentId && i.formName == "关键/许可作业活动记录").Sum(m => m.doneCount),
                                                                        POST_TOTAL_COUNT = group.Where(i => i.departmentId == group.Key.departmentId && i.formName == "关键/许可作业活动记录").Sum(m => m.TotalCount)
                                                                    })
                                                                   .ToList();
                    // Each grouped row is copied into a new result object, with handover counts
                    // always set to 0.
                    foreach (var item in sums)
                    {
                        T_FM_DEPARTMENT_COMPLETION_SORT? sum = new T_FM_DEPARTMENT_COMPLETION_SORT();
                        sum.TEAM_ID = item.TEAM_ID;
                        sum.TEAM_NAME = item.TEAM_NAME;
                        sum.TEAM_FINISH_COUNT = item.TEAM_FINISH_COUNT;
                        sum.TEAM_TOTAL_COUNT = item.TEAM_TOTAL_COUNT;
                        sum.POST_FINISH_COUNT = item.POST_FINISH_COUNT;
                        sum.POST_TOTAL_COUNT = item.POST_TOTAL_COUNT;
                        sum.HANDOVER_FINISH_COUNT = 0;
                        sum.HANDOVER_TOTAL_COUNT = 0;
                        // A zero total yields a ratio of 0 instead of dividing by zero, so units
                        // with no records of that form rank lowest on that half. Example: 3 done
                        // of 4 gives 0.75.
                        if (item.TEAM_TOTAL_COUNT == 0)
                        {
                            sum.CALC = 0;
                        }
                        else
                        {
                            double calc = ((double)item.TEAM_FINISH_COUNT / (double)item.TEAM_TOTAL_COUNT) ;

                            sum.CALC = calc;
                        }
                        // Same guard for the second form. Example: 1 done of 2 gives 0.5.
                        if (item.POST_TOTAL_COUNT == 0)
                        {
                            sum.CALC_LICENSE = 0;
                        }
                        else
                        {
                            double calc_license = ((double)item.POST_FINISH_COUNT / (double)item.POST_TOTAL_COUNT);
                            sum.CALC_LICENSE = calc_license;
                        }
                        jobSorts.Add(sum);
                    }


                }





                // Sorts by the mean of the two ratios. Example: 0.75 and 0.5 score 0.625.
                // OrderByDescending is stable, so tied units keep their grouping order. Only the
                // first eight are kept.
                var list = jobSorts.OrderByDescending(t => ((t.CALC + t.CALC_LICENSE) / 2)).Take(8).ToList();
                // NUM is the 1-based rank within the kept list.
                int num = 1;
                foreach (var item in list)
                {
                    item.NUM = num;
                    num++;

                }
                // Returns fewer than eight rows when fewer units were found, and an empty list
                // when none were.
                return list;
            });

        }
    }




}
