/*
 * Serves HTTP endpoints under api/FM/RoleGroup for role-group records. The list, paged,
 * single-record and delete routes each pass the request straight to a base-controller helper.
 * Update does its own work: it compares the posted belonging-role children with the stored copy,
 * then saves the group, the incoming children and the removals inside one UnifiedCommit call.
 */
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities.FM;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq.Expressions;
using System;
using System.Linq;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Authorization;

namespace NORNEZA.FM.WebApi.Controllers.Api.FM
{
    [Route("api/FM/RoleGroup")]
    public class RoleGroupController : AuthorizeApiController<T_FM_ROLE_GROUP>
    {
        #region Get Logic
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_ROLE_GROUP>> Entities([FromBody] KeywordFilter filter)
        {
            // Read routes pass null and the posted filter straight to the base helper, and this
            // controller adds no filtering of its own.
            return base.WitEntities(null, filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_ROLE_GROUP>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return base.WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FM_ROLE_GROUP> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FM_ROLE_GROUP> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitOrderPaged(null, pageFilter);
        }
        #endregion

        #region Update Logic
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Single and batch deletion here call the Real variants, while the two permission
            // controllers call WitDelete and WitBatchDelete.
            return base.WitRealDelete(id);
        }

        /// <summary>
        /// 若不为空则为更新
        /// </summary>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_ROLE_GROUP entity)
        {
            return SafeExecute(() =>
            {
                // The children are taken off the entity before anything is saved, so the group is
                // updated without them and they are written only by the batch save below.
                var belongRoles = entity.Nav_BelongRoles;
                entity.Nav_BelongRoles = null;
                #region 前端传递的
                if (belongRoles != null && belongRoles.Any())
                {
                    // Every incoming child is bound to this group's ID, so a child posted with
                    // another or empty group ID is moved under this group.
                    belongRoles.ForEach(t => t.ROLE_GROUP_ID = entity.ID);
                }
                #endregion
                #region 即将被删除的所属角色
                List<Guid> deleteBelongRoleIds = new List<Guid>();
                // Loads the stored group with its children. For a group not yet stored this is
                // null, so nothing is marked for deletion.
                var sourceEntity = GetEntity<T_FM_ROLE_GROUP>(entity.ID.ToString(), new string[] { nameof(T_FM_ROLE_GROUP.Nav_BelongRoles) });
                if (sourceEntity != null)
                {
                    if (sourceEntity.Nav_BelongRoles != null)
                    {
                        sourceEntity.Nav_BelongRoles.ForEach(item =>
                        {
                            // A stored child is removed when the request sent no children or left
                            // out its ID. Example: stored A, B, C with incoming A, D marks B and C
                            // for deletion, while A and D are saved.
                            if (belongRoles == null || belongRoles.Count == 0 || !belongRoles.Any(i => i.ID == item.ID))
                            {
                                deleteBelongRoleIds.Add(item.ID);
                            }
                        });
                    }
                }
                #endregion
                #region ============事务保证性==============
                // The group update, the child saves and the child deletions are queued without
                // committing and run in one UnifiedCommit, so they take effect together.
                UnifiedCommit(() =>
                {
                    UpdateEntityNoCommit(entity);
                    if (belongRoles != null && belongRoles.Any())
                    {
                        BantchSaveEntityNoCommit(belongRoles);
                    }
                    if (deleteBelongRoleIds.Any())
                    {
                        DeleteEntityNoCommit<T_FM_ROLE_GROUP_BELONG_ROLE>(t => deleteBelongRoleIds.Contains(t.ID));
                    }
                });
                #endregion

                // Reaching this line means every step above finished without throwing.
                return true;
            }, 0);
        }
        #endregion

        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The ids string is passed on exactly as it arrives in the query.
            return base.WitRealBatchDelete(ids);
        }

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FM_ROLE_GROUP> Get([FromBody] KeywordFilter filter)
        {
            return base.WitEntity(null, filter);
        }
    }
}
