/*
 * Serves HTTP endpoints for a tree of client menu records. List, paged and single-record queries
 * go straight to base-class helpers. Update works out a menu's level from its parent, marks the
 * parent as having children, and saves both rows in one commit. Delete and BatchDelete use
 * GetChildIds to gather every descendant of the requested menus, then remove them all with one
 * tree delete.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NORNEZA.PF.WebApiControllers.Api.PF
{
    [Route("api/PF/ClientMenu")]
    public class ClientMenuController : AuthorizeTreeApiController<T_PF_CLIENT_MENU>
    {
        #region 自动生成示例代码
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_PF_CLIENT_MENU>> Entities([FromBody] KeywordFilter filter)
        {
            // The first argument is null in this and the other query endpoints, so only the posted
            // filter shapes what the base helper returns.
            return WitEntities(null, filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_PF_CLIENT_MENU>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_PF_CLIENT_MENU> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_PF_CLIENT_MENU> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_PF_CLIENT_MENU entity)
        {
            return SafeExecute(() =>
            {
                T_PF_CLIENT_MENU parentMenu = null;
                // The level comes from the parent. A menu under a level-2 parent becomes level 3,
                // and a menu with no parent becomes a root at level 1.
                if (entity.PARENT_ID.HasValue)
                {
                    parentMenu = GetEntity<T_PF_CLIENT_MENU>(entity.PARENT_ID.ToString());
                    // The parent is flagged as a branch (HAS_CHILDREN true, IS_LEAF false) so tree
                    // readers stop treating it as a leaf once it gains this child.
                    parentMenu.HAS_CHILDREN = true;
                    entity.MENU_LEVEL = parentMenu.MENU_LEVEL + 1;
                    parentMenu.IS_LEAF = false;
                }
                else
                {
                    entity.MENU_LEVEL = 1;
                }

                // Both saves use the NoCommit variant inside UnifiedCommit, so the child and its
                // updated parent are persisted together.
                this.UnifiedCommit (() =>
                {
                    this.TreeUpdateEntityNoCommit(entity);
                    if (parentMenu != null)
                    {
                        this.TreeUpdateEntityNoCommit(parentMenu);
                    }
                });
                return true;
            });
        }

        /// <summary>
        /// Walks down the tree one level per call. It finds every menu whose PARENT_ID is in
        /// parendIds, appends their IDs to childIds, and recurses with those IDs as the next
        /// parents. It stops at the first level that returns nothing. For A with children B and C,
        /// where B has child D, the first call adds B and C, the second adds D, and the third finds
        /// none.
        /// </summary>
        void GetChildIds(List<Guid> parendIds, List<Guid> childIds)
        {
            // A null PARENT_ID is compared as Guid.Empty, so root menus only match if Guid.Empty
            // is among the parents.
            var childList = GetEntities<T_PF_CLIENT_MENU>(t => parendIds.Contains(t.PARENT_ID ?? Guid.Empty), new BaseFilter()).Select(t => t.ID).ToList();
            if (childList != null && childList.Any())
            {
                childIds.AddRange(childList);
                GetChildIds(childList, childIds);
            }
        }

        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return SafeExecute(() =>
            {
                // An empty id returns false and deletes nothing. An id that is not a GUID makes
                // the Guid constructor throw inside SafeExecute.
                if (string.IsNullOrEmpty(id))
                    return false;

                // The id goes into both lists: deleteIds so the node itself is removed, and
                // parendIds as the starting point for the descent.
                List<Guid> deleteIds = new List<Guid>();
                deleteIds.Add(new Guid(id));
                List<Guid> parendIds = new List<Guid>();
                parendIds.Add(new Guid(id));
                GetChildIds(parendIds, deleteIds);
                // The node and all collected descendants are deleted in a single call.
                TreeDeleteEntity<T_PF_CLIENT_MENU>(t => deleteIds.Contains(t.ID));
                return true;
            });
        }

        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return SafeExecute(() =>
            {
                if (string.IsNullOrEmpty(ids))
                    return false;

                // Splits on commas and drops empty entries. "a,,b" gives two items, and ",,,"
                // gives none, so the method returns false.
                var items = ids.Split(',', StringSplitOptions.RemoveEmptyEntries);
                if (items == null || items.Length == 0)
                    return false;

                var deleteIds = new List<Guid>();
                var parendIds = new List<Guid>();
                // As in Delete, each id both marks itself for deletion and seeds the child search.
                // A repeated id only adds a duplicate, which Contains tolerates.
                items.ForEach(t => {
                    deleteIds.Add(new Guid(t));
                    parendIds.Add(new Guid(t));
                });

                GetChildIds(parendIds, deleteIds);
                TreeDeleteEntity<T_PF_CLIENT_MENU>(t => deleteIds.Contains(t.ID));
                return true;
            });
        }

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_PF_CLIENT_MENU> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }
        #endregion
    }
}
