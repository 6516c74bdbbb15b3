/*
 * Builds the work-ticket completion-rate rankings for the statistics report. Each method loads the
 * non-deleted T_FM_WORK_TICKET_COMPLETION rows under the session's OrgId into memory and narrows
 * them to a scope taken from the keyword. It then sums the on-time, overdue and total counts per
 * group and returns the top eight by completion ratio, with 1-based ranks in NUM. GetGroupbyTeam
 * chooses its filter and grouping key from the DEPARTMENT_TYPE of the department whose ID is the
 * keyword. GetGroupbyShiftGroup reads the keyword as a MineType number and keeps teams whose ID
 * belongs to a department of that type. Both share the same mapping, ratio and ranking steps.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    /// <summary>
    /// 报表统计分析
    /// </summary>
    public partial class BIStatiscialAnalysisController : AuthorizeApiController<T_FM_NOTIFICATION_TASK>
    {
        #region 统计分析

        #region 统计分析

        #region 工单完成率

        /// <summary>
        /// 班组
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public List<T_FM_WORK_TICKET_COMPLETION> GetGroupbyTeam(KeywordFilter filter)
        {
            // Returned as is when the keyword is missing or names no department, so callers get an
            // empty list, never null.
            List<T_FM_WORK_TICKET_COMPLETION> result = new List<T_FM_WORK_TICKET_COMPLETION>();
            if (string.IsNullOrEmpty(filter.Keyword))
            {
                return result;
            }
            // The keyword must be a Guid string, since Guid.Parse throws a FormatException
            // otherwise, before any lookup is made.
            T_FM_DEPARTMENT departmentInfo = GetEntity<T_FM_DEPARTMENT>(t => t.ID == Guid.Parse(filter.Keyword.ToString()));
            if (departmentInfo == null)
            {
                return result;
            }
            // OrgId is nullable, and .Value throws if the session carries no organisation.
            Guid orgId = NORNEZA.Infrastructure.Api.AppContext.CurrentSession.OrgId.Value;
            int departMentType = departmentInfo.DEPARTMENT_TYPE;
            // Every non-deleted row is loaded first, so all filtering and grouping below runs in
            // memory with LINQ to Objects.
            List<T_FM_WORK_TICKET_COMPLETION> m_work_ticket_completions = GetEntities<T_FM_WORK_TICKET_COMPLETION>(t => !t.IS_DELETED, new BaseFilter(orgId)).ToList();
            // Stays empty when DEPARTMENT_TYPE is none of 0 to 3, and then the method returns an
            // empty list.
            List<GroupbyDepartmentId> group_department_result = new List<GroupbyDepartmentId>();
            //按组织获取
            if (departMentType == 3) //如果是组织
            {
                // Type 3 applies no filter, so every row is grouped by team, and rows without a
                // TEAM_ID form one group whose departmentId is null. Each inner Where re-tests the
                // group key, so every sum covers the whole group.
                group_department_result = m_work_ticket_completions.GroupBy(t => new { t.TEAM_ID, t.TEAM_NAME }).Select(group => new GroupbyDepartmentId
                {
                    departmentId = group.Key.TEAM_ID,
                    departmentName = group.Key.TEAM_NAME,
                    doneCount = group.Where(i => i.TEAM_ID == group.Key.TEAM_ID).Sum(m => m.ONTIME_COUNT),
                    timeOverCount = group.Where(i => i.TEAM_ID == group.Key.TEAM_ID).Sum(m => m.OVER_FINISH_COUNT),
                    TotalCount = group.Where(i => i.TEAM_ID == group.Key.TEAM_ID).Sum(m => m.TOTAL_COUNT),
                }).ToList();
            }
            if (departMentType == 0) //如果是车间
            {
                // Type 0 keeps rows whose DEPARTMENT_ID is the keyword itself. All kept rows share
                // that ID, so groups split only by TEAM_NAME, and each result's TEAM_ID ends up
                // holding the department ID, not a team ID.
                group_department_result = m_work_ticket_completions.Where(m => m.SHOP_DEPARTMENT_ID.HasValue && m.DEPARTMENT_ID == Guid.Parse(filter.Keyword.ToString())).GroupBy(t => new { t.DEPARTMENT_ID, t.TEAM_NAME }).Select(group => new GroupbyDepartmentId
                {
                    departmentId = group.Key.DEPARTMENT_ID,
                    departmentName = group.Key.TEAM_NAME,
                    doneCount = group.Where(i => i.DEPARTMENT_ID == group.Key.DEPARTMENT_ID).Sum(m => m.ONTIME_COUNT),
                    timeOverCount = group.Where(i => i.DEPARTMENT_ID == group.Key.DEPARTMENT_ID).Sum(m => m.OVER_FINISH_COUNT),
                    TotalCount = group.Where(i => i.DEPARTMENT_ID == group.Key.DEPARTMENT_ID).Sum(m => m.TOTAL_COUNT),
                }).ToList();
            }
            if (departMentType == 1) //如果是车间
            {
                // Type 1 keeps rows that have a team and whose SHOP_DEPARTMENT_ID is the keyword
                // department, then groups them per team.
                group_department_result = m_work_ticket_completions.Where(m => m.TEAM_ID.HasValue && m.SHOP_DEPARTMENT_ID == Guid.Parse(filter.Keyword.ToString())).GroupBy(t => new { t.TEAM_ID, t.TEAM_NAME }).Select(group => new GroupbyDepartmentId
                {
                    departmentId = group.Key.TEAM_ID,
                    departmentName = group.Key.TEAM_NAME,
                    doneCount = group.Where(i => i.TEAM_ID == group.Key.TEAM_ID).Sum(m => m.ONTIME_COUNT),
                    timeOverCount = group.Where(i => i.TEAM_ID == group.Key.TEAM_ID).Sum(m => m.OVER_FINISH_COUNT),
                    TotalCount = group.Where(i => i.TEAM_ID == group.Key.TEAM_ID).Sum(m => m.TOTAL_COUNT),
                }).ToList();
            }
            if (departMentType == 2) //如果是维修厂
            {
                // Type 2 looks one level up. It keeps team rows whose SHOP_DEPARTMENT_ID equals
                // the keyword department's PARENT_ID, so it ranks the teams under that parent
                // department.
                group_department_result = m_work_ticket_completions.Where(m => m.TEAM_ID.HasValue && m.SHOP_DEPARTMENT_ID == departmentInfo.PARENT_ID).GroupBy(t => new { t.TEAM_ID, t.TEAM_NAME }).Select(group => new GroupbyDepartmentId
                {
                    departmentId = group.Key.TEAM_ID,
                    departmentName = group.Key.TEAM_NAME,
                    doneCount = group.Where(i => i.TEAM_ID == group.Key.TEAM_ID).Sum(m => m.ONTIME_COUNT),
                    timeOverCount = group.Where(i => i.TEAM_ID == group.Key.TEAM_ID).Sum(m => m.OVER_FINISH_COUNT),
                    TotalCount = group.Where(i => i.TEAM_ID == group.Key.TEAM_ID).Sum(m => m.TOTAL_COUNT),
                }).ToList();
            }
            if (group_department_result != null && group_department_result.Any())
            {
                foreach (var item in group_department_result)
                {
                    // FINISH_COUNT takes the summed ONTIME_COUNT, not the rows' own FINISH_COUNT,
                    // and waiting is the remainder. For example, a total of 10, with 6 on time and
                    // 2 overdue, gives a WAITTING_COUNT of 2.
                    var model = new T_FM_WORK_TICKET_COMPLETION()
                    {
                        TEAM_ID = item.departmentId,
                        TEAM_NAME = item.departmentName,
                        FINISH_COUNT = item.doneCount,
                        OVER_FINISH_COUNT = item.timeOverCount,
                        TOTAL_COUNT = item.TotalCount,
                        WAITTING_COUNT = item.TotalCount - item.doneCount - item.timeOverCount
                    };
                    result.Add(model);
                }
            }
            foreach (var item in result)
            {
                // Guards the division, so a group with no tickets gets a ratio of 0 instead of
                // NaN.
                if (item.TOTAL_COUNT == 0)
                {
                    item.CALC = 0;
                    continue;
                }
                // Overdue completions count as done, and the 1.0 factors force floating-point
                // division. For example, (6 + 2) / 10 gives 0.8 rather than an integer 0.
                item.CALC = (1.0 * item.FINISH_COUNT + 1.0 * item.OVER_FINISH_COUNT) / item.TOTAL_COUNT;
            }
            // Keeps at most eight groups, highest ratio first, and returns all of them when there
            // are fewer. OrderByDescending is stable, so ties keep their grouping order.
            var resultList = result.OrderByDescending(t => t.CALC).Take(8).ToList();
            int num = 1;
            // NUM becomes the 1-based rank within the returned list, following the sorted order.
            foreach (var item in resultList)
            {
                item.NUM = num;
                num += 1;
            }
            return resultList;
        }

        /// <summary>
        /// 车间
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public List<T_FM_WORK_TICKET_COMPLETION> GetGroupbyShiftGroup(KeywordFilter filter)
        {
            List<T_FM_WORK_TICKET_COMPLETION> result = new List<T_FM_WORK_TICKET_COMPLETION>();
            // An empty keyword returns an empty list before any database access.
            if (string.IsNullOrEmpty(filter.Keyword))
            {
                return result;
            }
            Guid orgId = NORNEZA.Infrastructure.Api.AppContext.CurrentSession.OrgId.Value;
            int departMentType = 30;
            List<Guid> departmentIds = new List<Guid>();
            // The keyword must be an integer string, since int.Parse throws a FormatException
            // otherwise. It is compared with each department's MineType.
            IEnumerable<T_FM_DEPARTMENT> departments = GetEntities<T_FM_DEPARTMENT>(t => t.MineType == int.Parse(filter.Keyword.ToString()), new BaseFilter(orgId));
            // With no department of that type there are no teams to rank, so the empty list is
            // returned early.
            if (departments == null || departments.Any() == false)
                return result;
            departmentIds = departments.Select(t => t.ID).ToList();
            List<T_FM_WORK_TICKET_COMPLETION> m_work_ticket_completions = GetEntities<T_FM_WORK_TICKET_COMPLETION>(t => !t.IS_DELETED, new BaseFilter(orgId)).ToList();
            List<GroupbyDepartmentId> group_department_result = new List<GroupbyDepartmentId>();
            //按组织获取
            if (departmentIds != null && departmentIds.Any())
            {
                // A row is kept only when its TEAM_ID is one of the matched department IDs. The
                // HasValue test runs first, so .Value is never read on a row without a team.
                group_department_result = m_work_ticket_completions.Where(m => m.TEAM_ID.HasValue && departmentIds.Contains(m.TEAM_ID.Value)).GroupBy(t => new { t.TEAM_ID, t.TEAM_NAME }).Select(group => new GroupbyDepartmentId
                {
                    departmentId = group.Key.TEAM_ID,
                    departmentName = group.Key.TEAM_NAME,
                    doneCount = group.Where(i => i.TEAM_ID == group.Key.TEAM_ID).Sum(m => m.ONTIME_COUNT),
                    timeOverCount = group.Where(i => i.TEAM_ID == group.Key.TEAM_ID).Sum(m => m.OVER_FINISH_COUNT),
                    TotalCount = group.Where(i => i.TEAM_ID == group.Key.TEAM_ID).Sum(m => m.TOTAL_COUNT),
                }).ToList();
            }
            if (group_department_result != null && group_department_result.Any())
            {
                foreach (var item in group_department_result)
                {
                    // The mapping matches GetGroupbyTeam: FINISH_COUNT comes from the summed
                    // ONTIME_COUNT, and waiting is the total minus on-time minus overdue.
                    var model = new T_FM_WORK_TICKET_COMPLETION()
                    {
                        TEAM_ID = item.departmentId,
                        TEAM_NAME = item.departmentName,
                        FINISH_COUNT = item.doneCount,
                        OVER_FINISH_COUNT = item.timeOverCount,
                        TOTAL_COUNT = item.TotalCount,
                        WAITTING_COUNT = item.TotalCount - item.doneCount - item.timeOverCount
                    };
                    result.Add(model);
                }
            }
            foreach (var item in result)
            {
                // A zero-total team gets a ratio of 0, which avoids dividing by zero.
                if (item.TOTAL_COUNT == 0)
                {
                    item.CALC = 0;
                    continue;
                }
                item.CALC = (1.0 * item.FINISH_COUNT + 1.0 * item.OVER_FINISH_COUNT) / item.TOTAL_COUNT;
            }
            // Keeps the eight highest ratios, and the loop below numbers them from 1 in that
            // order.
            var resultList = result.OrderByDescending(t => t.CALC).Take(8).ToList();
            int num = 1;
            foreach (var item in resultList)
            {
                item.NUM = num;
                num += 1;
            }
            return resultList;
        }

        #endregion

        #endregion

        #endregion
    }
}
