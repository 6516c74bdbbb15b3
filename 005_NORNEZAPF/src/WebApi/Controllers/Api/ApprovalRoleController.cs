/*
 * Exposes HTTP endpoints for approval role records under two route prefixes. FullUpdate saves a
 * role together with its department links in one UnifiedCommit call. The session's OrgId and the
 * role's ID are stamped onto each link before saving. The remaining endpoints each hand their
 * request body or query string straight to an inherited Wit helper and return its result.
 */
using NORNEZA.BaseData.Domain;
using NORNEZA.BaseData.Domain.ApiModel;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Entities.PF;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.MS.Domain;
using NORNEZA.Utility;
using Autofac;
using AutoMapper;
using log4net;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.ResponseCompression;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Policy;
using AppContext = NORNEZA.Infrastructure.Api.AppContext;
using NORNEZA.BaseData.Domain.Entities;

namespace NORNEZA.PF.WebApi.Controllers.Api
{
    /// <summary>
    /// 单据审批流程个人设置
    /// </summary>
    [Route("api/PF/PFApprovalRole")]
    [Route("api/PF/ApprovalRole")]
    public class ApprovalRoleController : AuthorizeApiController<T_PF_APPROVAL_ROLE>
    {
        /// <summary>
        /// 修改或新增
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_PF_APPROVAL_ROLE entity)
        {
            // The work runs as a lambda passed to the inherited SafeExecute, and the lambda
            // returns true once UnifiedCommit has returned.
            return SafeExecute(() =>
            {
                // This org ID is copied onto every kept department link below.
                Guid? orgId = AppContext.CurrentSession.OrgId;
                // Only links whose IS_DELETED is false are kept, so a link sent with that flag set
                // is left out of this save. When the collection is absent, departs stays null and
                // no links are saved.
                List<T_PF_APPROVE_ROLE_DEPARTMENT> departs = entity.Nav_ApproveDeparts?.Where(t => !t.IS_DELETED).ToList();

                // The collection is cleared from the role before it is updated, so the role and
                // its links reach storage through separate calls.
                entity.Nav_ApproveDeparts = null;

                if (departs != null && departs.Any())
                {
                    departs.ForEach(t =>
                    {
                        // Each link takes the session's org and the role's ID, so a link sent with
                        // another owner ID is tied to this role.
                        t.ORG_ID = orgId;
                        t.APPROVAL_ROLE_ID = entity.ID;
                        // The department navigation is dropped, leaving only the link's own fields
                        // to be saved.
                        t.Nav_Department = null;
                    });
                }

                // Both writes use NoCommit variants inside one UnifiedCommit call, so they go
                // through a single commit step rather than two.
                UnifiedCommit(() =>
                {
                    if (entity != null)
                        UpdateEntityNoCommit(entity);

                    // For example, three links sent with one flagged deleted give two links in
                    // this batch save, and none leaves the call skipped.
                    if (departs != null && departs.Any())
                        BantchSaveEntityNoCommit(departs);
                });
                return true;
            });
        }

        #region 标准查询
        /// <summary>
        /// 根据过滤条件列出条目（查询用）：适应于主表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_PF_APPROVAL_ROLE>> Entities([FromBody] KeywordFilter filter)
        {
            // Hands the keyword filter straight to the inherited list helper.
            return WitEntities(filter: filter);
        }

        /// <summary>
        /// 根据过滤条件列出排序后的条目（查询用）：适应于主表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_PF_APPROVAL_ROLE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Same as Entities, but through the inherited helper that orders the results.
            return WitOrderEntities(filter: filter);
        }

        /// <summary>
        /// 根据过滤条件分页（查询用）：适应于主表
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_PF_APPROVAL_ROLE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paging is done by the inherited helper from the page filter as given.
            return WitPaged(pageFilter: pageFilter);
        }


        /// <summary>
        /// 根据过滤条件分页并排序（查询用）：适应于主表
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_PF_APPROVAL_ROLE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paging plus ordering, done by the inherited helper.
            return WitOrderPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// 根据ID删除：
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The single ID string is passed unchanged to the inherited delete helper.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新一条实体数据：
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_PF_APPROVAL_ROLE entity)
        {
            // Updates only the role itself, with no handling of its department links as in
            // FullUpdate.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 单据审批流程个人设置的批量保存
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_PF_APPROVAL_ROLE> entity)
        {
            // With a missing body, entity is null and the helper receives null instead of a list.
            return WitBantchUpdate(entity?.Data);
        }


        /// <summary>
        ///  单据审批流程个人设置的批量删除
        /// </summary>
        /// <param name="ids">,分开的id</param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The ID string is passed unsplit; the inherited helper handles the separators.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 根据过滤条件获取单个实体（查询用）：适应于主表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_PF_APPROVAL_ROLE> Get([FromBody] KeywordFilter filter)
        {
            // Returns one role matching the filter, via the inherited single-entity helper.
            return WitEntity(filter: filter);
        }
        #endregion
    }
}
