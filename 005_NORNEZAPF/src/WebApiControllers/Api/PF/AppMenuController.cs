/*
 * Serves the app menu tree over HTTP. Listing, paging and single fetches delegate to tree helpers
 * of the base controller, while Update and the deletes keep the parent/child structure consistent.
 * Update derives a menu's level from its parent, marks the parent as having children, and saves
 * both in one commit. Delete and BatchDelete collect the given ids plus every descendant, found by
 * a recursive PARENT_ID search, and remove them in a single call.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.Utility;
using System.Linq;
using System.Collections.Generic;
using System;
using NORNEZA.Infrastructure.Api;

namespace NORNEZA.PF.WebApiControllers.Api.PF
{
    [Route("api/PF/AppMenu")]
    public class AppMenuController : AuthorizeTreeApiController<T_PF_APPMENU>
    {
        #region Properties
        /// <summary>
        /// Injected through the constructor.
        /// </summary>
        private IPFAppMenuService MenuService { get; set; }

        #endregion

        #region Construction
        public AppMenuController(IPFAppMenuService menuService)
        {
            MenuService = menuService;
        }

        #endregion


        #region CommonUse

        /// <summary>
        /// 获取页面菜单树
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [Route("Entities")]

        [HttpPost]
        public JsonActionResult<IEnumerable<T_PF_APPMENU>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(null,filter);
        }

        /// <summary>
        /// 获取页面菜单树 带权限排序
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [Route("OrderEntities")]

        [HttpPost]
        public JsonActionResult<IEnumerable<T_PF_APPMENU>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null,filter);
        }

        [Route("Paged")]

        [HttpPost]
        public PagedActionResult<T_PF_APPMENU> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        [Route("OrderPaged")]

        [HttpPost]
        public PagedActionResult<T_PF_APPMENU> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        [Route("Update")]

        [HttpPost]
        public JsonActionResult<bool> Update([FromBody] T_PF_APPMENU entity)
        {
            return SafeExecute(() =>
            {
                T_PF_APPMENU parentMenu = null;


                //组织父菜单数据
                if (entity.PARENT_ID.HasValue)
                {
                    // The parent must exist, because its fields are written right after it is
                    // loaded.
                    parentMenu = GetEntity<T_PF_APPMENU>(entity.PARENT_ID.ToString());

                    // The parent is flagged as a non-leaf with children, and the child's level is
                    // the parent's plus one. For example, a parent at level 2 gives a child at
                    // level 3.
                    parentMenu.HAS_CHILDREN = true;
                    //子菜单等级是父亲等级+1
                    entity.MENU_LEVEL = parentMenu.MENU_LEVEL + 1;
                    parentMenu.IS_LEAF = false;
                }
                //父节点为空则等级设为1级
                else
                {
                    // A menu without a parent is a top-level menu.
                    entity.MENU_LEVEL = 1;
                }

                // Both the menu and its changed parent go through the no-commit tree update inside
                // UnifiedCommit, so they are committed as one unit.
                UnifiedCommit(() =>
                {
                    //保存菜单实体
                    TreeUpdateEntityNoCommit(entity);
                    if (parentMenu != null)
                        TreeUpdateEntityNoCommit(parentMenu);
                });

                return true;
            });
        }



        #region Delete

        /// <summary>
        /// Each call finds the menus whose PARENT_ID is in parendIds, appends their ids to
        /// childIds, and recurses with them as the new parents until a level returns none. For
        /// example, root A with child B and grandchild C adds B and then C. A null PARENT_ID is
        /// compared as Guid.Empty, and recursion depth equals tree depth.
        /// </summary>
        private void GetChildIds(List<Guid> parendIds, List<Guid> childIds)
        {
            var slist = GetEntities<T_PF_APPMENU>(t => parendIds.Contains(t.PARENT_ID ?? Guid.Empty), new BaseFilter()).Select(t => t.ID).ToList();
            if (slist != null && slist.Any())
            {
                childIds.AddRange(slist);
                GetChildIds(slist, childIds);
            }
        }

        [Route("Delete")]

        [HttpGet]
        public JsonActionResult<bool> Delete(string id)
        {
            return SafeExecute(() =>
            {
                // An empty id returns false without deleting anything.
                if (string.IsNullOrEmpty(id))
                    return false;

                List<Guid> deleteIds = new List<Guid>();
                // new Guid throws on a malformed id.
                deleteIds.Add(new Guid(id));

                List<Guid> parendIds = new List<Guid>();
                parendIds.Add(new Guid(id));
                // deleteIds already holds the root, so the descendant search appends to it.
                GetChildIds(parendIds, deleteIds);

                TreeDeleteEntity<T_PF_APPMENU>(t => deleteIds.Contains(t.ID));

                return true;
            });

        }

        [Route("BatchDelete")]

        [HttpGet]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return SafeExecute(() =>
            {
                if (string.IsNullOrEmpty(ids))
                    return false;

                // Empty segments, as in "a,,b", are dropped, and each remaining segment must parse
                // as a Guid.
                string[] idArray = ids.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                // Guards against input made only of commas, such as ",,".
                if (idArray == null || idArray.Length == 0)
                    return false;

                List<Guid> deleteIds = new List<Guid>();
                List<Guid> parendIds = new List<Guid>();
                // Each id is both deleted and used as a starting parent. If a parent and its child
                // are both listed, the child's id may appear twice, which does not change the
                // Contains check.
                idArray.ForEach(t =>
                {
                    deleteIds.Add(new Guid(t));
                    parendIds.Add(new Guid(t));
                });

                GetChildIds(parendIds, deleteIds);

                TreeDeleteEntity<T_PF_APPMENU>(t => deleteIds.Contains(t.ID));

                return true;
            });

        }
        #endregion


        #endregion

        #region Ajax

        [Route("Get")]

        [HttpPost]
        public JsonActionResult<T_PF_APPMENU> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null,filter);
        }

        #endregion
    }
}
