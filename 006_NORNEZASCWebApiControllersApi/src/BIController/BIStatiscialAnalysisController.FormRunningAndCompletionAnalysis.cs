/*
 * Two anonymous POST endpoints compute completion statistics for notification tasks inside a date
 * window of at most 32 days. GetFormRuningAnalysis loads raw tasks and resolves each task's user
 * to company, 部门, 车间 and 班组 ancestors. It labels the tasks at the level chosen by Keyword, then
 * counts them per department of that level and formats the rates as percentage strings.
 * GetCompletionStatiscisAnalysis reads BI task rows, groups them by department path and computes
 * two rates per group. It then swaps each path for a department name and derives one overall ratio
 * from the summed rates.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Services;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using NORNEZA.MS.Domain.Entities.SC.BI;
using NORNEZA.Infrastructure.Api.Filter;
using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.BaseData.Domain.Enums;

namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    public partial class BIStatiscialAnalysisController : AuthorizeApiController<T_FM_NOTIFICATION_TASK>
    {
        /// <summary>
        /// 联系单流程
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetFormRuningAnalysis")]
        [AllowAnonymous]
        public ResponseResult<List<T_BI_FORM_RUN_ANALYSIS>> GetFormRuningAnalysis([FromBody] KeywordFilter filter)
        {
            try
            {
                // Both dates are required; any thrown exception, including a failed
                // Convert.ToDateTime parse, is turned into the error response by HandleException
                // in the catch block.
                if (string.IsNullOrEmpty(filter.Parameter1))
                {
                    throw new Exception("请先选择开始时间");
                }
                if (string.IsNullOrEmpty(filter.Parameter2))
                {
                    throw new Exception("请先选择结束时间");
                }
                DateTime startTime = Convert.ToDateTime(filter.Parameter1);
                DateTime endTime = Convert.ToDateTime(filter.Parameter2);
                // The limit compares calendar days only: for a start on day D at any time, period
                // is midnight of D+32, so an end anywhere on D+32 passes and an end on D+33 is
                // rejected.
                DateTime period = startTime.AddDays(32).Date;
                if (period < endTime.Date)
                {
                    throw new Exception("查询时间不能超过32天!");
                }

                List<T_BI_FORM_RUN_ANALYSIS> result = new List<T_BI_FORM_RUN_ANALYSIS>();

                BaseFilter bFilter = new BaseFilter(filter.OrgId);
                // Data rules are ignored and only USER_ID and NOTICE_STATUS are requested, because
                // the department fields used below are computed here from the user and department
                // tables rather than read from the task rows.
                bFilter.IgnoreDataRule = true;
                bFilter.SelectField = new List<string>() {"USER_ID", "NOTICE_STATUS" };
                // An end value with no time of day is widened to the last tick of that day, so a
                // date-only end such as midnight becomes 23:59:59.9999999 and the whole end day is
                // included.
                var queryEnd = endTime.TimeOfDay == TimeSpan.Zero ? endTime.AddDays(1).AddTicks(-1) : endTime;
                List<T_FM_NOTIFICATION_TASK> ls = GetEntities<T_FM_NOTIFICATION_TASK>(t => !t.IS_DELETED && t.CREATE_TIME >= startTime && t.CREATE_TIME <= queryEnd
                && (t.NOTICE_STATUS == 0 || t.NOTICE_STATUS == 1 || t.NOTICE_STATUS == 2),
                    bFilter).ToList();

                List<Guid> userIds = ls.Select((T_FM_NOTIFICATION_TASK t) => t.USER_ID).Distinct().ToList();
                // Only users and departments with ENABLE_STATUS 0 are loaded; a task whose user is
                // not in this set is skipped in the loop below and keeps its department fields
                // unset.
                IEnumerable<T_FM_USER> users = GetEntities<T_FM_USER>(t => t.ENABLE_STATUS == 0, new BaseFilter(filter.OrgId), "Nav_Department");
                IEnumerable<T_FM_DEPARTMENT> departments = GetEntities<T_FM_DEPARTMENT>(t => t.ENABLE_STATUS == 0, new BaseFilter(filter.OrgId), "Nav_Parent");
                if (ls.Any())
                {
                    // The first 公司-type department is the root that every matched task is tagged
                    // with; if none exists, tasks keep whatever DEPARTMENT_ID they were loaded
                    // with.
                    T_FM_DEPARTMENT company = departments.FirstOrDefault(t => t.DEPARTMENT_TYPE == (int)(FMDepartmentType.公司));
                    foreach (T_FM_NOTIFICATION_TASK item in ls)
                    {
                        T_FM_USER user = users.FirstOrDefault(t => t.ID == item.USER_ID);
                        if (user == null)
                        {
                            continue;
                        }

                        if(company != null)
                        item.DEPARTMENT_ID = company.ID;
                        // group is the parent of the user's own department, so for a 车间 user it is
                        // the 部门, and for a 班组 user it is the 车间 whose PARENT_ID is the 部门.
                        T_FM_DEPARTMENT group = departments.FirstOrDefault(t => t.ID == user.Nav_Department?.PARENT_ID);
                        // Each task gets its ancestors at the 部门, 车间 and 班组 levels, with deeper
                        // levels nulled; a department type not listed leaves the three fields as
                        // they were.
                        switch (user.Nav_Department?.DEPARTMENT_TYPE)
                        {
                            case (int)FMDepartmentType.部门:
                                item.DEPT_DEPARTMENT_ID = user.DEPARTMENT_ID;
                                item.SHOP_DEPARTMENT_ID = null;
                                item.CLASS_DEPARTMENT_ID = null;
                                break;
                            case (int)FMDepartmentType.车间:
                                item.DEPT_DEPARTMENT_ID = group.ID;
                                item.SHOP_DEPARTMENT_ID = user.DEPARTMENT_ID;
                                item.CLASS_DEPARTMENT_ID = null;
                                break;
                            case (int)FMDepartmentType.班组:
                                item.DEPT_DEPARTMENT_ID = group.PARENT_ID;
                                item.SHOP_DEPARTMENT_ID = group.ID;
                                item.CLASS_DEPARTMENT_ID = user.DEPARTMENT_ID;
                                break;
                            case (int)FMDepartmentType.公司:
                                item.DEPT_DEPARTMENT_ID = null;
                                item.SHOP_DEPARTMENT_ID = null;
                                item.CLASS_DEPARTMENT_ID = null;
                                break;
                        }
                    }
                    // Tasks still without a DEPARTMENT_ID drop out, and the rest are first
                    // labelled with the company name, which is the label kept for Keyword "3".
                    ls = ls.Where((T_FM_NOTIFICATION_TASK t) => t.DEPARTMENT_ID != null).ToList();
                    ls.ForEach(delegate (T_FM_NOTIFICATION_TASK m)
                    {
                        m.DEPARTMENT_NAME = company?.NAME;
                    });
                    // The default statistics rows are 班组 departments ordered by parent then NUM,
                    // matching the empty-Keyword branch that labels tasks by their 班组.
                    List<T_FM_DEPARTMENT> statDepartments = departments.Where((T_FM_DEPARTMENT t) => t.DEPARTMENT_TYPE == (int)(FMDepartmentType.班组))
                        .OrderBy((T_FM_DEPARTMENT m) => m.PARENT_ID).ThenBy((T_FM_DEPARTMENT k) => k.NUM).ToList();
                    // Keyword picks the level: "0" 部门, "1" 车间, "2" 班组, "3" company. For each of
                    // the first three, tasks lacking an ancestor at that level are removed and
                    // relabelled with that ancestor's name. Any other value keeps the company
                    // labels with 班组 rows, so counts are usually zero.
                    if (!string.IsNullOrEmpty(filter.Keyword))
                    {
                        switch (filter.Keyword.ToString())
                        {
                            case "0":
                                ls = ls.Where((T_FM_NOTIFICATION_TASK t) => t.DEPT_DEPARTMENT_ID != null).ToList();
                                ls.ForEach(delegate (T_FM_NOTIFICATION_TASK m)
                                {
                                    m.DEPARTMENT_NAME = departments.FirstOrDefault((T_FM_DEPARTMENT t) => t.ID == m.DEPT_DEPARTMENT_ID)?.NAME;
                                });
                                statDepartments = departments.Where((T_FM_DEPARTMENT t) => t.DEPARTMENT_TYPE == (int)(FMDepartmentType.部门))
                                    .OrderBy((T_FM_DEPARTMENT m) => m.PARENT_ID).ThenBy((T_FM_DEPARTMENT k) => k.NUM)
                                    .ToList();
                                break;
                            case "1":
                                ls = ls.Where((T_FM_NOTIFICATION_TASK t) => t.SHOP_DEPARTMENT_ID != null).ToList();
                                ls.ForEach(delegate (T_FM_NOTIFICATION_TASK m)
                                {
                                    m.DEPARTMENT_NAME = departments.FirstOrDefault((T_FM_DEPARTMENT t) => t.ID == m.SHOP_DEPARTMENT_ID)?.NAME;
                                });
                                statDepartments = departments.Where((T_FM_DEPARTMENT t) => t.DEPARTMENT_TYPE == (int)(FMDepartmentType.车间))
                                    .OrderBy((T_FM_DEPARTMENT m) => m.PARENT_ID).ThenBy((T_FM_DEPARTMENT k) => k.NUM)
                                    .ToList();
                                break;
                            case "2":
                                ls = ls.Where((T_FM_NOTIFICATION_TASK t) => t.CLASS_DEPARTMENT_ID != null).ToList();
                                ls.ForEach(delegate (T_FM_NOTIFICATION_TASK m)
                                {
                                    m.DEPARTMENT_NAME = departments.FirstOrDefault((T_FM_DEPARTMENT t) => t.ID == m.CLASS_DEPARTMENT_ID)?.NAME;
                                });
                                statDepartments = departments.Where((T_FM_DEPARTMENT t) => t.DEPARTMENT_TYPE == (int)(FMDepartmentType.班组))
                                    .OrderBy((T_FM_DEPARTMENT m) => m.PARENT_ID).ThenBy((T_FM_DEPARTMENT k) => k.NUM)
                                    .ToList();
                                break;
                            case "3":
                                statDepartments = departments.Where((T_FM_DEPARTMENT t) => t.DEPARTMENT_TYPE == (int)(FMDepartmentType.公司))
                                    .OrderBy((T_FM_DEPARTMENT m) => m.PARENT_ID).ThenBy((T_FM_DEPARTMENT k) => k.NUM)
                                    .ToList();
                                break;
                        }
                    }
                    else
                    {
                        ls = ls.Where((T_FM_NOTIFICATION_TASK t) => t.CLASS_DEPARTMENT_ID != null).ToList();
                        ls.ForEach(delegate (T_FM_NOTIFICATION_TASK m)
                        {
                            m.DEPARTMENT_NAME = departments.FirstOrDefault((T_FM_DEPARTMENT t) => t.ID == m.CLASS_DEPARTMENT_ID)
                                ?.NAME;
                        });
                    }

                    // With no tasks or no departments at the chosen level, the result stays an
                    // empty list.
                    if (ls.Any() && statDepartments.Any())
                    {
                        foreach (T_FM_DEPARTMENT item in statDepartments)
                        {
                            // Tasks are matched to a row by name, not by ID, so two departments
                            // sharing a name each receive the combined count of both.
                            int totalCount = ls.Where((T_FM_NOTIFICATION_TASK t) => t.DEPARTMENT_NAME == item.NAME).Count();
                            int resetCount = ls.Where((T_FM_NOTIFICATION_TASK t) => t.NOTICE_STATUS == 1 && t.DEPARTMENT_NAME == item.NAME).Count();
                            int overResetCount = ls.Where((T_FM_NOTIFICATION_TASK t) => t.NOTICE_STATUS == 2 && t.DEPARTMENT_NAME == item.NAME).Count();
                            // Only statuses 0, 1 and 2 were loaded, so the remainder after
                            // subtracting statuses 1 and 2 is the status-0 count.
                            int wateResetCount = totalCount - resetCount - overResetCount;
                            // Example: 10 tasks with six of status 1 and two of status 2 give 2
                            // unfinished, FINISH_RATE "80%" and NORMAL_FINISH_RATE "60%".
                            // ToString("0") rounds to whole percent, and a row with no tasks
                            // reports "100%" for both.
                            double temp1 = (totalCount == 0) ? 100.0 : ((double)(resetCount + overResetCount) / (double)totalCount * 100.0);
                            string finishRate = temp1.ToString("0") + "%";
                            double temp2 = (totalCount == 0) ? 100.0 : ((double)resetCount / (double)totalCount * 100.0);
                            string normalFinishRate = temp2.ToString("0") + "%";
                            result.Add(new T_BI_FORM_RUN_ANALYSIS
                            {
                                MOUDLE_NAME = item.NAME,
                                ORG_ID = filter.OrgId,
                                TOTAL_QTY = totalCount,
                                FINISH_QTY = resetCount,
                                OVER_FINISH_QTY = overResetCount,
                                UNFINISH_QTY = wateResetCount,
                                FINISH_RATE = finishRate,
                                NORMAL_FINISH_RATE = normalFinishRate
                            });
                        }
                    }
                }
                // When no tasks fall in the window, an empty list is returned as a success.
                return Success(result);
            }
            catch (Exception e)
            {
                return HandleException<List<T_BI_FORM_RUN_ANALYSIS>>(e);
            }
        }

        /// <summary>
        /// 完成情况统计
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetCompletionStatiscisAnalysis")]
        [AllowAnonymous]
        public ResponseResult<GroupDepartmentCompletion> GetCompletionStatiscisAnalysis([FromBody] KeywordFilter filter)
        {
            try
            {
                if (string.IsNullOrEmpty(filter.Parameter1))
                {
                    throw new Exception("请先选择开始时间");
                }
                if (string.IsNullOrEmpty(filter.Parameter2))
                {
                    throw new Exception("请先选择结束时间");
                }
                DateTime startTime = Convert.ToDateTime(filter.Parameter1);
                DateTime endTime = Convert.ToDateTime(filter.Parameter2);
                DateTime period = startTime.AddDays(32).Date;
                if (period < endTime.Date)
                {
                    throw new Exception("查询时间不能超过32天!");
                }
                GroupDepartmentCompletion groupDepartmentCompletion = new GroupDepartmentCompletion();
                var queryEnd = endTime.TimeOfDay == TimeSpan.Zero ? endTime.AddDays(1).AddTicks(-1) : endTime;
                // Rows are selected only by SEND_NOTICE lying inside the window; SEND_NOTICE is
                // checked for null before .Value is read, and no organization condition appears in
                // this predicate.
                List<T_BI_NOTIFICATION_TASK_NEW> taskNotifications = GetEntities<T_BI_NOTIFICATION_TASK_NEW>(t => t.SEND_NOTICE != null && t.SEND_NOTICE.Value >= startTime && t.SEND_NOTICE != null && t.SEND_NOTICE.Value <= queryEnd).ToList();
                List<GroupbyDepartmentCompletion> departmentCompletions = new List<GroupbyDepartmentCompletion>();
                double allData = 0;
                double allNormalCount = 0;
                // Rows are grouped by DEPT_DEPARTMENT_PATH. teamDoneRate is the percentage of a
                // group's rows in either the 已完成 or the 已完成超时 status, and teamOverDoneRate the
                // percentage in 已完成 alone. A group of 4 rows with two 已完成 and one 已完成超时 gives 75
                // and 50.
                if (taskNotifications.Count > 0)
                {
                  ////按部门分组
                      departmentCompletions = taskNotifications
                      .GroupBy(p => p.DEPT_DEPARTMENT_PATH)
                      .Select(m => new GroupbyDepartmentCompletion()
                      {
                          name = m.Key,
                          teamDoneRate = m.Count(p => p.DEPT_DEPARTMENT_PATH == m.Key) == 0 ? 0
                            : m.Where(p => p.DEPT_DEPARTMENT_PATH == m.Key && (p.NOTICE_STATUS == (int)FMNoticeStatusEnum.已完成 || p.NOTICE_STATUS == (int)FMNoticeStatusEnum.已完成超时)).Count() / (double)m.Count(p => p.DEPT_DEPARTMENT_PATH == m.Key) * 100,
                          teamOverDoneRate = m.Count(p => p.DEPT_DEPARTMENT_PATH == m.Key) == 0 ? 0
                            : m.Where(p => p.DEPT_DEPARTMENT_PATH == m.Key && p.NOTICE_STATUS == (int)FMNoticeStatusEnum.已完成).Count() / (double)m.Count(p => p.DEPT_DEPARTMENT_PATH == m.Key) * 100
                        }).ToList() ;

                    // 获取部门信息
                    if (departmentCompletions != null && departmentCompletions.Count > 0)
                    {
                        // Only enabled departments with DEPARTMENT_TYPE 0 are candidates for
                        // naming the groups.
                        T_FM_ORGANIZATION org = GetEntities<T_FM_ORGANIZATION>(t => t.ID == filter.OrgId).FirstOrDefault();
                        List<T_FM_DEPARTMENT> allDeps = GetEntities<T_FM_DEPARTMENT>(t => t.ORG_ID == filter.OrgId && t.ENABLE_STATUS == (int)FMEnableStatus.Enable && t.DEPARTMENT_TYPE == 0).ToList();
                        T_FM_DEPARTMENT paraDep = null;
                        // The department whose path equals the organization's path is renamed in
                        // memory to the organization's name, so the group at that path shows the
                        // organization name.
                        paraDep = allDeps.FirstOrDefault(t => t.DEPARTMENT_PATH == org.DEPARTMENT_PATH);
                        if (paraDep != null) paraDep.NAME = org.NAME;
                        foreach (GroupbyDepartmentCompletion m in departmentCompletions)
                        {
                      
                            // A group whose path matches no candidate department, including a
                            // group whose key is null, is labelled 公司领导.
                            T_FM_DEPARTMENT dep = allDeps.FirstOrDefault(t => t.DEPARTMENT_PATH == m.name);
                            if (dep == null)
                            {
                                m.name = "公司领导";
                                continue;
                            }
                            m.name = dep.NAME;
                        }
                    }
                }

                groupDepartmentCompletion.DepartmentData = departmentCompletions;

                // The two sums add per-group percentages, so every group weighs the same no matter
                // how many rows it holds.
                allData = departmentCompletions.Sum(t => t.teamDoneRate);
                allNormalCount = departmentCompletions.Sum(t => t.teamOverDoneRate);

                // CompletionRate is a ratio of the summed rates, not a percentage. Groups with
                // teamDoneRate 80 and 50 and teamOverDoneRate 60 and 50 give 110 / 130 ≈ 0.846,
                // and a zero denominator yields 0.
                groupDepartmentCompletion.CompletionRate = allData == 0 ? 0 : allNormalCount / allData;
                return Success(groupDepartmentCompletion);
            }
            catch (Exception e)
            {
                return HandleException<GroupDepartmentCompletion>(e);
            }
        }

    }
}
