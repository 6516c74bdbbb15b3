/*
 * Serves post records through three actions. The first saves a post with its department-post links
 * and their nested child rows. The second makes a pass over all posts of an organisation. The
 * third does a lookup of posts held by the people of one department. FullUpdate flattens a
 * three-level request graph into separate lists, replaces the post's stored links by deleting the
 * old ones and inserting the sent ones, and commits it all together. GetPersonPost reads a
 * department ID from the page filter and builds a post list from that department's enabled users,
 * falling back to a plain page of user posts.
 */
using NORNEZA.BaseData.Domain;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain;
using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.MS.Domain.Entities.SC.SC;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace NORNEZA.SC.WebApi.Controllers.Api.SC
{
    /// <summary>
    /// 岗位信息API
    /// </summary>
    [Route("api/SC/Post")]
    public class SCPostController : NORNEZA.Utility.AuthorizeApiController<NORNEZA.MS.Domain.Entities.SC.T_SC_POST>
    {
       

        /// <summary>
        /// 编码生成服务
        /// </summary>
        private IPFCodeRuleService CodeRuleService { get; set; }


        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="codeRuleService">编码规则服务</param>
        /// <param name="notificationTaskService">通知任务服务</param>
        /// <param name="mFlowPermitService">流程许可</param>
        /// <param name="approveCallBackService">审批回调</param>
        public SCPostController(IPFCodeRuleService codeRuleService, IFMNotificationTaskService notificationTaskService, IFMFlowPermitService mFlowPermitService, IPFApproveCallBackService approveCallBackService)
        {
            CodeRuleService = codeRuleService;
        }

        /// <summary>
        /// 保存岗位信息，部门岗位采用的是先删后增的方式
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] NORNEZA.MS.Domain.Entities.SC.T_SC_POST entity)
        {
            return SafeExecute(() =>
            {
                List<T_SC_DEPARTMENT_POST> postList = new List<T_SC_DEPARTMENT_POST>();
                var deposts = entity.Nav_Depts;
                // The department links are detached so the post row is updated on its own; they
                // are saved from deposts below.
                entity.Nav_Depts = null;

                // The code is rebuilt on every save from the four-digit year, the two-digit month
                // and the two-digit day (month 3 becomes 03). A random non-negative int of varying
                // length follows, so any earlier code is overwritten.
                entity.CODE = DateTime.Now.Year.ToString().PadLeft(4, '0') + DateTime.Now.Month.ToString().PadLeft(2, '0')
                    + DateTime.Now.Day.ToString().PadLeft(2, '0') + (new Random()).Next();
                // These IDs are read before any write, so every stored link of this post in the
                // organisation is deleted, including ones the request sends again. The sent links
                // are then inserted by the save below, giving the delete-then-add replacement.
                var deleteIds = GetEntities<T_SC_DEPARTMENT_POST>(t => t.POST_ID == entity.ID, new BaseFilter(entity.ORG_ID)).Select(t => t.ID).ToList();
                if (deposts != null && deposts.Any())
                {
                    deposts.ForEach(t =>
                    {
                        // Each link is stamped with the post's organisation and ID, so the client
                        // need not supply them, and its navigations are cleared before saving.
                        t.ORG_ID = entity.ORG_ID;
                        t.POST_ID = entity.ID;
                        t.Nav_Department = null;
                        t.Nav_Post = null;
                        if (t.Nav_Posts != null && t.Nav_Posts.Any()) {
                            var posts = t.Nav_Posts.ToList();
                            posts.ForEach(x => {
                                // Child rows are tied to their link by setting DEPT_ID to the
                                // link's own ID, not a department ID. They take the link's ORG_ID,
                                // which is already stamped, and are collected into postList.
                                x.DEPT_ID = t.ID;
                                x.ORG_ID = t.ORG_ID;
                                x.Nav_Dept = null;
                                x.Nav_Depost = null;
                                postList.Add(x);
                            });
                        }                        
                        // This is cleared whether or not children existed, so children are saved
                        // only from postList.
                        t.Nav_Posts = null;
                    }
                        );
                }


                UnifiedCommit(() =>
                {
                    // Order inside the commit: update the post, delete the old links, save the
                    // sent links, then save their child rows.
                    UpdateEntity(entity);
                    if (deleteIds != null && deleteIds.Any()) BantchDeleteEntity<T_SC_DEPARTMENT_POST>(deleteIds);
                    if (deposts != null && deposts.Any()) BantchSaveEntity(deposts);

                    if (postList != null && postList.Any()) BantchSaveEntity(postList);
                }
                    );
                return true;
            });
        }

        /// <summary>
        /// 更新所有数据
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("UpdateAll")]
        public JsonActionResult<bool> UpdateAll([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                var list = GetEntities<T_SC_POST>(null, new BaseFilter(filter.GetOrgId())).ToList();
                if (list != null)
                {
                    list.ForEach(it => {
                    });
                }
                return true;
            });
        }

        /// <summary>
        /// 获取人员信息
        /// </summary>
        /// <param name="pageFilter">分页信息</param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetPersonPost")]
        public PagedActionResult<T_FM_USER_POST> GetPersonPost([FromBody] KeywordPageFilter pageFilter)
        {
            PagedActionResult<T_FM_USER_POST> pagedAction = new PagedActionResult<T_FM_USER_POST>();
            // The DEPARTMENT_ID rule is looked for in the first nested group only. If that group
            // has none, the result is null even when a later group holds the rule, and the
            // top-level rules are tried next.
            var filter = pageFilter.FilterGroup.Groups
                .Select(t => t.Rules.FirstOrDefault(m => m.Field == "DEPARTMENT_ID")).FirstOrDefault();
            if (filter == null)
            {
                filter = pageFilter.FilterGroup.Rules.FirstOrDefault(m => m.Field == "DEPARTMENT_ID");
            }
            if (filter != null)
            {
                // Only users of that department with ENABLE_STATUS 0 are read, with each person's
                // post loaded. The rule value must parse as a Guid.
                var users=GetEntities<T_FM_USER>(t => t.DEPARTMENT_ID == Guid.Parse(filter.Value.ToString()) && t.ENABLE_STATUS == 0, new BaseFilter(pageFilter.OrgId), "Nav_Person.Nav_Post");
                if (users != null && users.Any())
                {
                    //人员所在部门岗位信息
                    var posts = users.Where(t => t.Nav_Person != null && t.Nav_Person.POST_ID.HasValue).Select(m => m.Nav_Person.Nav_Post).Distinct().ToList();
                    List<T_FM_USER_POST> postList = new List<T_FM_USER_POST>();
                    if (posts != null && posts.Any())
                    {
                        // Posts are reduced to distinct IDs: three users on post P and one on post
                        // Q give two rows. Each row is a new T_FM_USER_POST that copies only ID,
                        // CODE and NAME from the post.
                        var ids = posts.Select(t => t.ID).Distinct().ToList();
                        foreach (var postId in ids)
                        {
                            var item = posts.FirstOrDefault(t => t.ID == postId);
                            T_FM_USER_POST fM_USER_POST = new T_FM_USER_POST();
                            fM_USER_POST.ID = item.ID;
                            fM_USER_POST.CODE = item.CODE;
                            fM_USER_POST.NAME = item.NAME;
                            postList.Add(fM_USER_POST);
                        }
                        // Only Data is set on this path, so the whole list is returned whatever
                        // PageIndex is.
                        pagedAction.Data = postList;
                       
                    }
                    else
                    {
                        // When none of the department's users holds a post, Data falls back to the
                        // requested page, with size fixed at 10, of all user posts, unfiltered.
                        pagedAction.Data = GetOrderPageEntities<T_FM_USER_POST>(null,new BasePageFilter(pageFilter.PageIndex,10)).Data;
                    }
                }
                else
                {
                    // The same fallback applies when the department has no enabled users.
                    pagedAction.Data = GetOrderPageEntities<T_FM_USER_POST>(null, new BasePageFilter(pageFilter.PageIndex, 10)).Data;
                }
                
            }
            else {
                // Without a department rule, the whole paged result object is returned rather than
                // only its Data.
                pagedAction= GetOrderPageEntities<T_FM_USER_POST>(null, new BasePageFilter(pageFilter.PageIndex, 10)); 
            }

            return pagedAction;
        }
    }
}
