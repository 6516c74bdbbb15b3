/*
 * Serves the paged crucial license job list and the lookup lists used when recording an analysis.
 * Each paged endpoint first removes a custom rule from pageFilter.FilterGroup.Rules so the generic
 * paged query does not apply it, then uses that rule's value itself. FullOrderPaged limits the
 * rows by the caller's department, labels each job through GetDEPARTMENTLevel, and then filters
 * the page by that label. GetAnalyzePerson and GetAnalyzePersonCertificate use the removed rule
 * values to choose between related-party data and a generic paged query.
 */
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.IServices.FM;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.FO;
using NORNEZA.MS.Domain.Entities.HM;
using log4net.Util;
using NORNEZA.BaseData.Domain;
using NORNEZA.MS.Domain.Entities.SE;
using NORNEZA.MS.Domain.Entities.OG;
using AppContext = NORNEZA.Infrastructure.Api.AppContext;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.FO.WebApi.Controllers
{
    public partial class CrucialLicenseJobController : AuthorizeApiController<T_FO_CRUCIAL_LICENSE_JOB>
    {
        /// <summary>
        /// 获取列表(管理员)
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost("FullOrderPaged")]
        public PagedActionResult<T_FO_CRUCIAL_LICENSE_JOB> FullOrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            var data = new PagedActionResult<T_FO_CRUCIAL_LICENSE_JOB>();
            // PARENT_NAME is filled in per row further down, so this rule is held back and applied
            // after paging; it is removed only when its value is non-empty.
            var filter = pageFilter.FilterGroup.Rules.FirstOrDefault(t => t.Field == "PARENT_NAME");
            //删除自定义的过滤方式
            if (filter != null && !string.IsNullOrEmpty(filter.Value.ToString()))
            {
                pageFilter.FilterGroup.Rules.Remove(filter);
            }
            var currentUserDeptId = AppContext.CurrentSession.DepartmentID;
            var currentUserId = AppContext.CurrentSession.UserID;
            var userCode = AppContext.CurrentSession.UserCode;
            //忽略公司Id 和过滤器里的公司id
            pageFilter.IgnoreDataRule = true;
            // Takes the department of the first enabled user (ENABLE_STATUS 0) whose approve role
            // has the name given here; this is null when no such user exists.
            var safeUserDeptId = base.GetEntity<T_FM_USER>(t => t.Nav_ApproveRole != null && t.Nav_ApproveRole.NAME == "安环部负责人" && t.ENABLE_STATUS == 0)?.DEPARTMENT_ID;
            // The admin user code, or any member of that department, gets every job; everyone else
            // is limited to the department set built below.
            if (userCode == "admin" || (currentUserDeptId == safeUserDeptId))
            {
                data = base.GetOrderPageEntities<T_FO_CRUCIAL_LICENSE_JOB>(null, pageFilter);
            }
            else
            {
                //获取所有部门，并拼接上级部门到自己名称上
                var departmentIds = new List<Guid>() { currentUserDeptId.Value };
                departmentIds = new List<Guid>() { currentUserDeptId.Value };
                // The list is seeded with the caller's own department and passed by ref, so the
                // service can extend or replace it for the given organisation.
                DepartmentService.GetDepartmentIds(pageFilter.OrgId.Value, new List<Guid> { currentUserDeptId.Value }, ref departmentIds);
                if (departmentIds != null && departmentIds.Any())
                {
                    // Only jobs whose applicant has a department in the set are paged.
                    data = base.GetOrderPageEntities<T_FO_CRUCIAL_LICENSE_JOB>(
                   t => t.Nav_ApplyUser != null && t.Nav_ApplyUser.DEPARTMENT_ID != null &&
                   departmentIds.Contains(t.Nav_ApplyUser.DEPARTMENT_ID.Value), pageFilter);
                }
                else
                {
                    data.Data = null;
                }             
            }
            //获取所有部门，
            if (data.Data.Any())
            {
                // Enabled departments of the organisation are loaded in one query and reused for
                // every row's upward lookup.
                var departments = GetEntities<T_FM_DEPARTMENT>(t => t.ENABLE_STATUS == 0, new NORNEZA.Infrastructure.Core.BaseFilter(pageFilter.OrgId)).ToList();
                data.Data.ForEach(t =>
                {
                    //计算部门级别
                    if (t.Nav_ApplyUser != null && t.Nav_ApplyUser.DEPARTMENT_ID != null)
                    {
                        // PARENT_NAME becomes the name of the applicant department's nearest
                        // type-0 ancestor, or null when the walk returns null.
                        var department = GetDEPARTMENTLevel(departments, t.Nav_ApplyUser.DEPARTMENT_ID.Value);
                        t.PARENT_NAME = department?.NAME;
                    }
                });
                // This filter runs only on the rows of the current page, after paging, so a page
                // can hold fewer rows than the requested size.
                if (filter != null && !string.IsNullOrEmpty(filter.Value.ToString()))
                {
                    // This is a substring match, and rows whose PARENT_NAME is null are dropped.
                    data.Data = data.Data.Where(t => t.PARENT_NAME != null && t.PARENT_NAME.Contains(filter.Value.ToString()));
                }
            }
            return data;
        }


        /// <summary>
        ///递归向上查询父部门
        /// </summary>
        /// <param name="departList">部门结合</param>
        /// <param name="DepartmentID">部门ID</param>
        /// <returns></returns>
        public T_FM_DEPARTMENT GetDEPARTMENTLevel(List<T_FM_DEPARTMENT> departList, Guid DepartmentID)
        {
            // Walks up the tree through PARENT_ID one level per call. For example, department A
            // (type 2) has parent B (type 1), whose parent is C (type 0), so the walk returns C.
            // If a type-3 department is reached first, the result is null.
            var parentDepartment = departList.FirstOrDefault(t => t.ID == DepartmentID);
            if (parentDepartment.DEPARTMENT_TYPE == 3)
            {
                return null;
            }
            if (parentDepartment.DEPARTMENT_TYPE == 0)
            {
                return parentDepartment;
            }
            parentDepartment = GetDEPARTMENTLevel(departList, parentDepartment.PARENT_ID.Value);
            return parentDepartment;
        }

        /// <summary>
        /// 根据人员获取复审培训
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost("GetRenewal")]
        public JsonActionResult<List<T_SE_RENEWAL_TRAIN>> GetRenewal([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                var reList = new List<T_SE_RENEWAL_TRAIN>() { };
                // An empty keyword returns an empty list without querying.
                if (!string.IsNullOrEmpty(filter.Keyword))
                {
                    // The keyword must be a Guid string, because Guid.Parse throws on any other
                    // text.
                    reList = GetEntities<T_SE_RENEWAL_TRAIN>(t => t.USER_ID == Guid.Parse(filter.Keyword), new NORNEZA.Infrastructure.Core.BaseFilter(filter.OrgId)).ToList();
                }
                return reList;
            });
        }

        /// <summary>
        /// 分析记录人员
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost("GetAnalyzePerson")]
        public PagedActionResult<T_FM_USER> GetAnalyzePerson([FromBody] KeywordPageFilter pageFilter)
        {
            PagedActionResult<T_FM_USER> data = new PagedActionResult<T_FM_USER>();
            // The IS_OUTSOURCE and RELATED_ID rules are pulled out so the generic user query never
            // filters on them.
            var filter = pageFilter.FilterGroup.Rules.FirstOrDefault(t => t.Field == "IS_OUTSOURCE");
            //删除自定义的过滤方式
            if (filter != null && !string.IsNullOrEmpty(filter.Value.ToString()))
            {
                pageFilter.FilterGroup.Rules.Remove(filter);
            }
            var filter2 = pageFilter.FilterGroup.Rules.FirstOrDefault(t => t.Field == "RELATED_ID");
            //删除自定义的过滤方式
            if (filter2 != null && !string.IsNullOrEmpty(filter2.Value.ToString()))
            {
                pageFilter.FilterGroup.Rules.Remove(filter2);
            }
            // Only when both values are present does the outsource branch apply; otherwise all
            // users are paged with the remaining rules.
            if (filter != null && !string.IsNullOrEmpty(filter.Value.ToString()) && filter2 != null && !string.IsNullOrEmpty(filter2.Value.ToString()))
            {
                // bool.Parse accepts "true" or "false" in any letter case and throws on any other
                // text.
                var IS_OUTSOURCE = bool.Parse(filter.Value.ToString());
                if (IS_OUTSOURCE)
                {
                    // Loads the related party together with its Nav_Users.
                    var related = base.GetEntity<T_OG_RELATED>(t => t.ID == Guid.Parse(filter2.Value.ToString()), "Nav_Users");
                    if (related != null && related.Nav_Users != null && related.Nav_Users.Any())
                    {
                        List<T_FM_USER> userList = new List<T_FM_USER>();
                        // Copies only ID and NAME into new user objects, and the list is not
                        // paged. If the related party is missing or has no users, the result stays
                        // empty.
                        related.Nav_Users.ForEach(t =>
                        {
                            T_FM_USER user = new T_FM_USER() { ID = t.ID, NAME = t.NAME };
                            userList.Add(user);
                        });
                        data.Data = userList;
                    }
                }
                else
                {
                    // When the value is false, the normal paged user list is returned.
                    data = GetOrderPageEntities<T_FM_USER>(null, pageFilter);
                }
            }
            else
            {
                data = GetOrderPageEntities<T_FM_USER>(null, pageFilter);
            }
            return data;
        }

        /// <summary>
        /// 分析记录培训证书登记
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost("GetAnalyzePersonCertificate")]
        public PagedActionResult<T_SE_RENEWAL_TRAIN> GetAnalyzePersonCertificate([FromBody] KeywordPageFilter pageFilter)
        {
            PagedActionResult<T_SE_RENEWAL_TRAIN> data = new PagedActionResult<T_SE_RENEWAL_TRAIN>();
            // The USER_ID rule carries the chosen person's ID and is removed before any generic
            // query runs.
            var filter = pageFilter.FilterGroup.Rules.FirstOrDefault(t => t.Field == "USER_ID");
            //删除自定义的过滤方式
            if (filter != null && !string.IsNullOrEmpty(filter.Value.ToString()))
            {
                pageFilter.FilterGroup.Rules.Remove(filter);
            }
            if (filter != null && !string.IsNullOrEmpty(filter.Value.ToString()))
            {
                // The ID is first looked up as a related-party user. If one is found, a single
                // synthetic renewal row carries that user's certificate number and name.
                var User = base.GetEntity<T_OG_RELATED_USER>(t => t.ID == Guid.Parse(filter.Value.ToString()));
                if (User != null)
                {
                    List<T_SE_RENEWAL_TRAIN> tSE_RENEWAL_TRAINs = new List<T_SE_RENEWAL_TRAIN>();
                    T_SE_RENEWAL_TRAIN t_SE_RENEWAL_TRAIN = new T_SE_RENEWAL_TRAIN();
                    t_SE_RENEWAL_TRAIN.CERTIFICATE_CODE = User.CERTIFICATE_NUMBER;
                    t_SE_RENEWAL_TRAIN.CERTIFICATE_NAME = User.CERTIFICATE_NAME;
                    tSE_RENEWAL_TRAINs.Add(t_SE_RENEWAL_TRAIN);
                    data.Data = tSE_RENEWAL_TRAINs;
                }
                else
                {
                    // Otherwise the ID is treated as an internal user. Only Data is copied, so the
                    // paging totals from this query are not carried into the result.
                    data.Data = base.GetOrderPageEntities<T_SE_RENEWAL_TRAIN>(t => t.USER_ID == Guid.Parse(filter.Value.ToString()), pageFilter).Data;
                }
            }
            else
            {
                // Without a USER_ID value, renewal trains are paged using the remaining rules.
                data = base.GetOrderPageEntities<T_SE_RENEWAL_TRAIN>(null, pageFilter);
            }
            return data;
        }
    }
}
