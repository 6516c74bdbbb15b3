/*
 * Two POST endpoints compute BI statistics, scoped to the current session's organisation.
 * GetJobClassCompletionSort loads non-deleted job-activity completion rows for the team named by
 * the keyword and sums finished and total counts per form name. It then folds those sums into a
 * single row per team, with a completion ratio for each of two specific form names.
 * GetDepartmentInfos lists departments, then builds for each approval role a text naming users per
 * department and the departments of the role's type that lack a user in that role. Both lists are
 * ordered with department type 3 first, and the two are returned together in one dynamic object.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.Utility;
using AutoMapper;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using AppContext = NORNEZA.Infrastructure.Api.AppContext;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    public partial class BIStatiscialAnalysisController : AuthorizeApiController<T_FM_NOTIFICATION_TASK>
    {
        /// <summary>
        /// 各部门任务完成情况排名
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetJobClassCompletionSort")]
        public JsonActionResult<List<T_FM_DEPARTMENT_COMPLETION_SORT>> GetJobClassCompletionSort([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                List<GroupbyDepartmentId> groups = new List<GroupbyDepartmentId>();
                List<T_FM_DEPARTMENT_COMPLETION_SORT> retList = new List<T_FM_DEPARTMENT_COMPLETION_SORT>();
                var orgId = AppContext.CurrentSession.OrgId.Value;
                // Loading is limited to the organisation through BaseFilter and to rows whose
                // TEAM_NAME equals the keyword text exactly, so an unknown team yields an empty
                // list.
                var listComplations = GetEntities<T_FM_JOB_ACTIVITY_COMPLETION>(t => t.IS_DELETED != true
                && t.TEAM_NAME == filter.Keyword.ToString()
                , new BaseFilter(orgId)).ToList();
                // Each group holds rows of one form name. Since every group gets the keyword as
                // departmentName, the regrouping below always produces at most one row.
                groups = listComplations.GroupBy(t => t.FORM_NAME).Select(group =>
                new GroupbyDepartmentId
                {
                    formName = group.Key,
                    departmentName = filter.Keyword.ToString(),
                    doneCount = group.Where(i => i.FORM_NAME == group.Key).Sum(m => m.FINISH_COUNT),
                    TotalCount = group.Where(i => i.FORM_NAME == group.Key).Sum(m => m.TOTAL_COUNT),
                }).ToList();
                if (groups != null && groups.Any())
                {
                    // Only the two listed form names contribute; rows with any other form name are
                    // summed above but dropped here. The first form name feeds the TEAM counts and
                    // the second feeds the POST counts.
                    var retGroups = groups.GroupBy(t => t.departmentName).Select(group =>
                    new T_FM_DEPARTMENT_COMPLETION_SORT
                    {
                        TEAM_NAME = group.Key,//班组
                        TEAM_FINISH_COUNT = group.Where(i => i.departmentName == group.Key && i.formName == "一般作业活动记录").Sum(m => m.doneCount),//团队已完成任务数量
                        TEAM_TOTAL_COUNT = group.Where(i => i.departmentName == group.Key && i.formName == "一般作业活动记录").Sum(m => m.TotalCount),//团队总数任务
                        POST_FINISH_COUNT = group.Where(i => i.departmentName == group.Key && i.formName == "关键/许可作业活动记录").Sum(m => m.doneCount),//岗位已完成任务数量
                        POST_TOTAL_COUNT = group.Where(i => i.departmentName == group.Key && i.formName == "关键/许可作业活动记录").Sum(m => m.TotalCount),//岗位总数任务
                    }).ToList();
                    foreach (var group in retGroups)
                    {
                        // A fresh object is copied field by field so the handover counts can be
                        // set to zero alongside the copied sums.
                        T_FM_DEPARTMENT_COMPLETION_SORT temp = new T_FM_DEPARTMENT_COMPLETION_SORT();
                        temp.TEAM_NAME = group.TEAM_NAME;
                        temp.TEAM_FINISH_COUNT = group.TEAM_FINISH_COUNT;
                        temp.TEAM_TOTAL_COUNT = group.TEAM_TOTAL_COUNT;
                        temp.POST_FINISH_COUNT = group.POST_FINISH_COUNT;
                        temp.POST_TOTAL_COUNT = group.POST_TOTAL_COUNT;
                        //交接班暂时没有
                        temp.HANDOVER_FINISH_COUNT = 0;
                        temp.HANDOVER_TOTAL_COUNT = 0;
                        // A zero total would make the division produce NaN, so the ratio is forced
                        // to 0 instead. For example, 3 finished of 4 total gives CALC 0.75.
                        if (group.TEAM_TOTAL_COUNT == 0)
                        {
                            temp.CALC = 0;
                        }
                        else
                        {
                            double result = (double)group.TEAM_FINISH_COUNT / (double)group.TEAM_TOTAL_COUNT;
                            temp.CALC = result;
                        }
                        // This uses the same zero guard for the second form name's counts; 0 of 0
                        // yields 0 rather than NaN.
                        if (group.POST_TOTAL_COUNT == 0)
                        {
                            temp.CALC_LICENSE = 0;
                        }
                        else
                        {
                            double result = (double)group.POST_FINISH_COUNT / (double)group.POST_TOTAL_COUNT;
                            temp.CALC_LICENSE = result;
                        }
                        retList.Add(temp);
                    }
                }
                // When no completion rows match, this list is empty rather than null.
                return retList;
            });
        }

        /// <summary>
        /// 质量统计-统计部门信息和审批角色人员信息
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetDepartmentInfos")]
        public JsonActionResult<Object> GetDepartmentInfos([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                List<DepartmentInfos> dataTemp = new List<DepartmentInfos>();
                // The ExpandoObject carries two properties, retData for departments and
                // retDataApprove for roles, both set further down.
                dynamic retData = new System.Dynamic.ExpandoObject();
                var orgId = AppContext.CurrentSession.OrgId.Value;
                BaseFilter baseFilter = new BaseFilter(orgId);
                // SelectField narrows the loaded columns to the ID, the name, the type and the two
                // navigation names that are read in the loop below.
                baseFilter.SelectField = new List<string> { "ID", "NAME", "DEPARTMENT_TYPE", "Nav_User.NAME", "Nav_ChargeUser.NAME" };
                var retListDepartment = GetEntities<T_FM_DEPARTMENT>(t => t.IS_DELETED != true, baseFilter);

                if (retListDepartment != null && retListDepartment.Any())
                {
                    foreach (var department in retListDepartment)
                    {
                        DepartmentInfos dTemp = new DepartmentInfos();
                        dTemp.NAME = department.NAME;
                        dTemp.USER_NAME = department.Nav_User?.NAME;
                        dTemp.CHARGE_NAME = department.Nav_ChargeUser?.NAME;
                        dTemp.DEPARTMENT_TYPE = department.DEPARTMENT_TYPE;
                        dataTemp.Add(dTemp);
                    }

                }
                //调整顺序
                List<DepartmentInfos> part1 = dataTemp.Where(t => t.DEPARTMENT_TYPE == 3).ToList();
                // OrderBy is a stable sort, so departments of equal type keep their loaded order.
                // Type 3 entries are moved ahead of all others; for example, types 1, 3, 2 become
                // 3, 1, 2.
                List<DepartmentInfos> part2 = dataTemp.Where(t => t.DEPARTMENT_TYPE != 3).OrderBy(m => m.DEPARTMENT_TYPE).ToList();
                part1.AddRange(part2);
                retData.retData = part1;
                //审批角色相关人员查找
                List<ApproveUserInfos> retApproveList = new List<ApproveUserInfos>();
                // The same baseFilter object is reused, so SelectField must be reassigned before
                // each query; otherwise the role query would request the department navigation
                // fields.
                baseFilter.SelectField = new List<string> { "ID", "NAME", "DEPARTMENT_TYPE" };
                var retListRole = GetEntities<T_PF_APPROVAL_ROLE>(t => t.IS_DELETED != true, baseFilter);
                List<Guid> roleIds = retListRole.Select(t => t.ID).ToList();
                // Only users whose approval role is one of the loaded roles are fetched, with
                // their department and role names, in a single query that is shared by every role
                // below.
                baseFilter.SelectField = new List<string> { "NAME", "DEPARTMENT_ID", "APPROVE_ROLE_ID", "Nav_Department.NAME", "Nav_ApproveRole.NAME" };
                var listUsers = GetEntities<T_FM_USER>(t => t.IS_DELETED != true && roleIds.Contains(t.APPROVE_ROLE_ID.Value)
                , baseFilter);
                List<Guid> departIds = retListDepartment.Select(t => t.ID).ToList();
                if (retListRole != null && retListRole.Any())
                {
                    foreach (var role in retListRole)
                    {
                        ApproveUserInfos result = new ApproveUserInfos();
                        result.APPROVE_ROLE_NAME = role.NAME;
                        result.DEPARTMENT_TYPE = role.DEPARTMENT_TYPE;
                        // The department text is the FMDepartmentType member name for the role's
                        // numeric type; Enum.GetName gives null when no member has that value.
                        result.DEPARTMENT_NAME = Enum.GetName(typeof(FMDepartmentType), role.DEPARTMENT_TYPE);
                        // This picks this role's users out of the preloaded user list in memory,
                        // avoiding a query per role.
                        var userslist = listUsers.Where(t => t.APPROVE_ROLE_ID == role.ID).ToList();
                        if (userslist != null && userslist.Any())
                        {
                            List<Guid?> userDepartIds = userslist.Select(t => t.DEPARTMENT_ID).ToList();
                            foreach (var item in userslist)
                            {
                                // Each entry is prepended, so the last user in the list appears
                                // first, and every entry ends with an HTML line break.
                                result.USER_INFO = item.Nav_Department?.NAME + "：" + item.NAME + "<br/>" + result.USER_INFO;
                            }
                            // These are departments of the role's type that have no user in the
                            // list assigned to this role. They are marked as not having the role
                            // set and are prepended ahead of the user entries.
                            var departList = retListDepartment.Where(t => t.DEPARTMENT_TYPE == role.DEPARTMENT_TYPE && !userDepartIds.Contains(t.ID)).ToList();
                            if (departList != null && departList.Any())
                            {
                                foreach (var depart in departList)
                                {
                                    result.USER_INFO = depart.NAME + "：未设置当前角色" + "<br/>" + result.USER_INFO;
                                }
                            }
                        }
                        else
                        {
                            // With no users in this role, every department of the role's type gets
                            // the not-set marker.
                            var departList = retListDepartment.Where(t => t.DEPARTMENT_TYPE == role.DEPARTMENT_TYPE).ToList();
                            if (departList != null && departList.Any())
                            {
                                foreach (var depart in departList)
                                {
                                    result.USER_INFO = depart.NAME + "：未设置当前角色" + "<br/>" + result.USER_INFO;
                                }
                            }
                        }
                        // A role with no users and no matching departments is still added, with
                        // USER_INFO left null.
                        retApproveList.Add(result);
                    }

                }
                //调整顺序
                List<ApproveUserInfos> resultPart1 = retApproveList.Where(t => t.DEPARTMENT_TYPE == 3).ToList();
                // The roles get the same reordering as the departments: type 3 first, then the
                // others ascending by type.
                List<ApproveUserInfos> resultPart2 = retApproveList.Where(t => t.DEPARTMENT_TYPE != 3).OrderBy(m => m.DEPARTMENT_TYPE).ToList();
                resultPart1.AddRange(resultPart2);
                retData.retDataApprove = resultPart1;
                return retData;
            });
        }

    }
}
