/*
 * Serves HTTP endpoints for user groups, typed as T_FM_USER_GROUP. The query and get actions
 * forward to inherited Wit helpers, and both deletes use the Real variants of those helpers.
 * Update is the only action with its own logic: it separates the posted group from its three child
 * relation lists (role groups, roles and user groups) and sets each child's USER_GROUP_ID to the
 * group's ID. It then compares the children with the stored ones to find those the client dropped,
 * and runs the group update, the child saves and the deletions inside one UnifiedCommit callback.
 */
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NORNEZA.FM.WebApi.Controllers.Api.FM
{
    [Route("api/FM/UserGroup")]
    public class UserGroupController : AuthorizeApiController<T_FM_USER_GROUP>
    {
        /// <summary>
        /// 根据条件查询记录（列表）
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns></returns>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_USER_GROUP>> Entities([FromBody] KeywordFilter filter)
        {
            // Like the other list and page actions here, this passes the posted filter straight to
            // the inherited helper.
            return WitEntities(filter: filter);
        }
        /// <summary>
        /// 根据条件查询记录（列表）
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns></returns>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_USER_GROUP>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(filter: filter);
        }
        /// <summary>
        /// 根据条件查询记录（分页列表）
        /// </summary>
        /// <param name="pageFilter">过滤条件</param>
        /// <returns></returns>
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_FM_USER_GROUP> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(pageFilter: pageFilter);
        }
        /// <summary>
        /// 根据条件查询记录（分页列表）
        /// </summary>
        /// <param name="pageFilter">过滤条件</param>
        /// <returns></returns>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_FM_USER_GROUP> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// 删除记录
        /// </summary>
        /// <param name="id">要删除的记录的编号</param>
        /// <returns></returns>
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The relation controllers call WitDelete, while this action calls WitRealDelete.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新记录
        /// </summary>
        /// <param name="entity">要更新的实体</param>
        /// <returns></returns>
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_USER_GROUP entity)
        {
            // The posted entity is taken as the full desired state of the group's relations:
            // children it lists are saved, and stored children it leaves out are deleted.
            return SafeExecute(() =>
             {
                 // The three navigation lists are captured before they are cleared below. Only the
                 // bare group is then passed to UpdateEntityNoCommit, so the children are written
                 // only through the explicit batch saves.
                 var belongRoleGroups = entity.Nav_BelongRoleGroups;
                 var belongRoles = entity.Nav_BelongRoles;
                 var belongUserGroups = entity.Nav_BelongUserGroups;
                 entity.Nav_BelongRoleGroups = null;
                 entity.Nav_BelongRoles = null;
                 entity.Nav_BelongUserGroups = null;
                 //设置用户-角色 父级Id
                 if (belongUserGroups != null && belongUserGroups.Any())
                     belongUserGroups.ForEach(t => t.USER_GROUP_ID = entity.ID);
                 // Setting USER_GROUP_ID on every child ties new rows to this group even when the
                 // client left the foreign key unset.
                 if (belongRoleGroups != null && belongRoleGroups.Any())
                     belongRoleGroups.ForEach(t => t.USER_GROUP_ID = entity.ID);
                 if (belongRoles != null && belongRoles.Any())
                     belongRoles.ForEach(t => t.USER_GROUP_ID = entity.ID);
                 // 先找出待更新关系
                 var deleteBelongRoleIds = new List<Guid>();
                 var deleteBelongRoleGroupIds = new List<Guid>();
                 var deleteBelongUserGroupsIds = new List<Guid>();
                 // The stored group is reloaded with the same three collections so its existing
                 // children can be compared with the submitted ones.
                 var entityDB = GetEntity<T_FM_USER_GROUP>(entity.ID.ToString(), "Nav_BelongRoleGroups", "Nav_BelongRoles", "Nav_BelongUserGroups");
                 // When no stored group matches entity.ID, nothing is queued for deletion and only
                 // the update and saves run.
                 if (entityDB != null)
                 {
                     //在数据库但不提交时中 要删除
                     if (entityDB.Nav_BelongRoleGroups != null)
                         entityDB.Nav_BelongRoleGroups.ForEach(item => { if (belongRoleGroups == null || !belongRoleGroups.Any(i => i.ID == item.ID)) { deleteBelongRoleGroupIds.Add(item.ID); } });
                     // Children are matched on their own row ID, not on the linked role. For
                     // example, stored rows A, B, C and submitted rows A, C, D queue B for
                     // deletion, and A, C and D are saved. A null or empty submitted list queues
                     // every stored row.
                     if (entityDB.Nav_BelongRoles != null)
                         entityDB.Nav_BelongRoles.ForEach(item => { if (belongRoles == null || !belongRoles.Any(i => i.ID == item.ID)) { deleteBelongRoleIds.Add(item.ID); } });
                     if (entityDB.Nav_BelongUserGroups != null)
                         entityDB.Nav_BelongUserGroups.ForEach(item => { if (belongUserGroups == null || !belongUserGroups.Any(i => i.ID == item.ID)) { deleteBelongUserGroupsIds.Add(item.ID); } });

                 }
                 // Inside the callback the saves run before the deletes. The deleted IDs come only
                 // from stored rows missing from the submission, so no row is both saved and
                 // deleted.
                 UnifiedCommit(() =>
                 {
                     //更新用户组
                     UpdateEntityNoCommit(entity);
                     //保存用户组-角色组 关系
                     if (belongRoleGroups != null && belongRoleGroups.Any())
                         BantchSaveEntityNoCommit(belongRoleGroups);
                     //用户组-角色关系  保存
                     if (belongRoles != null && belongRoles.Any())
                         BantchSaveEntityNoCommit(belongRoles);
                     //用户组-用户组关系  保存
                     if (belongUserGroups != null && belongUserGroups.Any())
                         BantchSaveEntityNoCommit(belongUserGroups);
                     //删除在更新时页面中删除掉的角色关系
                     if (deleteBelongRoleIds.Any())
                         DeleteEntityNoCommit<T_FM_USER_GROUP_BELONG_ROLE>(t => deleteBelongRoleIds.Contains(t.ID));
                     //删除在更新时页面中删除掉的角色组关系
                     if (deleteBelongRoleGroupIds.Any())
                         DeleteEntityNoCommit<T_FM_USER_GROUP_BELONG_R_G>(t => deleteBelongRoleGroupIds.Contains(t.ID));
                     //删除在更新时页面中删除掉的用户组-用户组关系
                     if (deleteBelongUserGroupsIds.Any())
                         DeleteEntityNoCommit<T_FM_USER_GROUP_BELONG_U_G>(t => deleteBelongUserGroupsIds.Contains(t.ID));
                 });

                 // True is returned once UnifiedCommit returns, and this action does not check any
                 // result from it.
                 return true;
             });
        }

        /// <summary>
        /// 批量删除记录
        /// </summary>
        /// <param name="ids">逗号分割的一组记录的编号</param>
        /// <returns></returns>
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // Matches Delete by using the Real variant, WitRealBatchDelete, and passes the ids
            // string through unchanged.
            return WitRealBatchDelete(ids);
        }
        /// <summary>
        /// 根据条件查询记录（实体）
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns></returns>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_FM_USER_GROUP> Get([FromBody] KeywordFilter filter)
        {
            // Returns one group found by the filter; its navigation lists are not loaded
            // explicitly here the way Update loads them.
            return WitEntity(filter: filter);
        }
    }
}
