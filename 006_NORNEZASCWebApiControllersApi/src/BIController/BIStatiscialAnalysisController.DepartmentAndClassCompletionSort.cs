/*
 * Two POST endpoints return completion-rate rankings for the current session's organization,
 * filtered by a mine type passed as an integer string in Keyword. GetDepartmentCompletionSort
 * finds departments of that type and their non-deleted teams, then sums finish and total counts
 * per team from the completion rows. It computes each team's ratio, sorts descending and numbers
 * the entries. GetClassCompletionSort ranks completion rows already filtered by mine type using
 * their stored CALC. Both return an empty list when Keyword is empty and keep eight entries unless
 * Parameter1 gives another count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.Api;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.Utility;
using NORNEZA.BaseData.Domain.Entities.FM;
using Newtonsoft.Json;

namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    /// <summary>
    /// 大屏统计分析
    /// </summary>
    public partial class BIStatiscialAnalysisController : AuthorizeApiController<T_FM_NOTIFICATION_TASK>
    {
        #region 获取班组完成率排行榜
        /// <summary>
        /// 获取班组完成率排行榜
        /// </summary>
        [HttpPost]
        [Route("GetDepartmentCompletionSort")]
        public JsonActionResult<List<T_FM_DEPARTMENT_COMPLETION_SORT>> GetDepartmentCompletionSort([FromBody] KeywordFilter filter)
        {
            return SafeExecute<List<T_FM_DEPARTMENT_COMPLETION_SORT>>(() =>
            {
                // OrgId is nullable, so Value throws InvalidOperationException when the session
                // carries no organization.
                Guid orgId = NORNEZA.Infrastructure.Api.AppContext.CurrentSession.OrgId.Value;
                int total = 30;
                List<Guid> departmentIds = new List<Guid>();
                List<GroupbyDepartmentId> findGroupbyDepartmentId = new List<GroupbyDepartmentId>();
                //生成正确的班组列表
                List<T_FM_DEPARTMENT_COMPLETION_SORT> finalDepartmentList = new List<T_FM_DEPARTMENT_COMPLETION_SORT>();
                if (string.IsNullOrEmpty(filter.Keyword))
                {
                    return finalDepartmentList;
                }
                else
                {
                    // Keyword must parse as an integer; int.Parse throws FormatException
                    // otherwise. No matching departments ends the request with an empty list.
                    var findDepartmentbyType = this.GetEntities<T_FM_DEPARTMENT>(t => t.MineType == int.Parse(filter.Keyword.ToString()), new BaseFilter(orgId));
                    if (findDepartmentbyType == null || !findDepartmentbyType.Any()) return finalDepartmentList;
                    departmentIds = findDepartmentbyType.Select(t => t.ID).ToList();
                    var filter2 = new BaseFilter(orgId);
                    // Names ID and DEPARTMENT_ID as the selected fields, the only team fields read
                    // below.
                    filter2.SelectField = new List<string> { "ID", "DEPARTMENT_ID" };
                    var findTeam = this.GetEntities<T_FM_TEAM>(t => !t.IS_DELETED && departmentIds.Contains(t.DEPARTMENT_ID.Value), filter2);
                    var teamIds = findTeam.Select(t => t.ID);
                    // Every non-deleted completion row of the organization is loaded, then
                    // narrowed in memory to the teams found above.
                    var allDepartmentCompletionList = this.GetEntities<T_FM_DEPARTMENT_COMPLETION>(t => !t.IS_DELETED, new BaseFilter(orgId)).ToList();
                    if (teamIds != null && teamIds.Any())
                    {
                        // Rows are grouped by the team ID and name pair, and counts are summed per
                        // group. Example: rows for one team with 3 of 5 and 2 of 5 finished give
                        // doneCount 5 and TotalCount 10.
                        findGroupbyDepartmentId =
                    allDepartmentCompletionList.Where(m => m.TEAM_ID.HasValue && teamIds.Contains(m.TEAM_ID.Value))
                        .GroupBy(t => new { t.TEAM_ID, t.TEAM_NAME })
                        .Select(group => new GroupbyDepartmentId
                           
                        {
                            departmentId = group.Key.TEAM_ID,
                            departmentName = group.Key.TEAM_NAME,
                            doneCount = group.Where(i => i.TEAM_ID == group.Key.TEAM_ID).Sum(m => m.FINISH_COUNT),
                            TotalCount = group.Where(i => i.TEAM_ID == group.Key.TEAM_ID).Sum(m => m.TOTAL_COUNT)
                        })
                        .ToList();
                    }
                    // Each grouped team becomes one ranking entry, with post and handover counts
                    // fixed at zero.
                    if (findGroupbyDepartmentId != null && findGroupbyDepartmentId.Any())
                    {
                        foreach (var item in findGroupbyDepartmentId)
                        {
                            T_FM_DEPARTMENT_COMPLETION_SORT departmentModel = new T_FM_DEPARTMENT_COMPLETION_SORT();
                            departmentModel.TEAM_ID = item.departmentId;
                            departmentModel.TEAM_NAME = item.departmentName;
                            departmentModel.TEAM_FINISH_COUNT = item.doneCount;
                            departmentModel.TEAM_TOTAL_COUNT = item.TotalCount;
                            departmentModel.POST_FINISH_COUNT = 0; // 设置默认值
                            departmentModel.POST_TOTAL_COUNT = 0; // 设置默认值
                            departmentModel.HANDOVER_FINISH_COUNT = 0; // 设置默认值
                            departmentModel.HANDOVER_TOTAL_COUNT = 0; // 设置默认值
                            finalDepartmentList.Add(departmentModel);
                        }
                    }

                    foreach (var item in finalDepartmentList)
                    {
                        // A team with a total of zero gets a rate of 0 rather than dividing by
                        // zero.
                        if (item.TEAM_TOTAL_COUNT == 0)
                        {
                            item.CALC = 0;
                        }
                        else
                        {
                            // Both operands are cast to double so the ratio is not truncated by
                            // integer division; 5 of 10 gives 0.5.
                            var calc = (double)item.TEAM_FINISH_COUNT / (double)item.TEAM_TOTAL_COUNT;
                            item.CALC = calc;
                        }
                    }


                    // Parameter1, when present, replaces the default of eight with its parsed
                    // integer as the number of entries kept; a non-numeric value throws
                    // FormatException.
                    var finalList=finalDepartmentList.OrderByDescending(t=>t.CALC).Take(8).ToList();
                    if (!string.IsNullOrEmpty(filter.Parameter1))
                    {
                        int day = int.Parse(filter.Parameter1.ToString());
                        finalList = finalDepartmentList.OrderByDescending(t => t.CALC).Take(day).ToList();
                    }
                    // Ranks start at 1 and follow the sorted order, so tied rates still get
                    // distinct consecutive numbers.
                    var i = 1;
                    foreach (var item in finalList)
                    {
                        item.NUM= i;
                        i = i+1;
                    }
                    return finalList;
                }
            });
        }
        #endregion

        #region 获取专业完成率排行榜
        /// <summary>
        /// 获取专业完成率排行榜
        /// </summary>
        [HttpPost]
        [Route("GetClassCompletionSort")]
        public JsonActionResult<object> GetClassCompletionSort([FromBody] KeywordFilter filter)
        {
            return SafeExecute<Object>(() =>
            {
                Guid orgId = NORNEZA.Infrastructure.Api.AppContext.CurrentSession.OrgId.Value;
                int total = 30;
                //生成正确的专业列表
                List<T_FM_DEPARTMENT_COMPLETION_SORT> finalDepartmentList = new List<T_FM_DEPARTMENT_COMPLETION_SORT>();
                if (string.IsNullOrEmpty(filter.Keyword))
                {
                    return finalDepartmentList;
                }
                else
                {
                    // Rows are filtered by mine type in the query, and their stored CALC is used
                    // as is rather than recomputed.
                    var allDepartmentCompletionList = this.GetEntities<T_FM_DEPARTMENT_COMPLETION>(t => !t.IS_DELETED && t.MINE_TYPE==int.Parse(filter.Keyword.ToString()), new BaseFilter(orgId)).ToList();

                    // orderedList is a deferred query over a materialized list, so enumerating it
                    // again yields the same objects in the same stable order, keeping the ranks
                    // set in the loop below.
                    var orderedList=allDepartmentCompletionList.OrderByDescending(departmentCompletion => departmentCompletion.CALC).Take(8);
                    if (!string.IsNullOrEmpty(filter.Parameter1))
                    {
                        int day = int.Parse(filter.Parameter1.ToString());
                        orderedList = allDepartmentCompletionList.OrderByDescending(departmentCompletion => departmentCompletion.CALC).Take(day);
                    }
                    var i = 1;
                    // Only the exact string "false" writes ranks to NUM; null, empty or any other
                    // value writes them to OBTUSENUM instead.
                    var sortNum = filter.Parameter2 == "false" ? "NUM" : "OBTUSENUM";
                    foreach (var item in orderedList)
                    {
                        if (sortNum == "NUM") item.NUM = i;
                        else item.OBTUSENUM = i;
                        i = i + 1;
                    }
                    // The deferred sequence itself is returned, not a list, and is evaluated when
                    // the result is read.
                    return orderedList;
                }
            });
        }

        #endregion

    }
}
