/*
 * Serves HTTP endpoints for the menu tree entity T_PF_MENU, and for the picture lists used as menu
 * icons and app menu images. Query endpoints pass the client's filter to base-class helpers. The
 * ordered list variants first add a PLATFORM_CATEGORY rule of 0 or 1, which splits the menus into
 * two sets. Delete and BatchDelete gather the requested ids and let GetChildIds follow PARENT_ID
 * links one level at a time to collect every descendant. They then remove the whole set in one
 * TreeDeleteEntity call. The two picture endpoints look up a T_FM_ENUM row by a fixed code and
 * page the pictures bound to it.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using NORNEZA.BaseData.Domain.Entities.BD;
using Newtonsoft.Json;
using System.Linq;
using NORNEZA.BaseData.Domain.Entities.FM;
using System.Data;
using System.Data.Common;
using System.Dynamic;
using NORNEZA.Infrastructure.Api;

namespace NORNEZA.PF.WebApiControllers.Api.PF
{
    /// <summary>
    /// 菜单接口
    /// </summary>
    [Route("api/PF/Menu")]
    public class MenuController : AuthorizeTreeApiController<T_PF_MENU>
    {
        #region Services注入

        private IPFMenuService MenuService { get; set; }

        public MenuController(IPFMenuService menuService)
        {
            MenuService = menuService;
        }

        #endregion

        #region 查询接口

        /// <summary>
        /// 获取实体集合
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_PF_MENU>> Entities([FromBody]KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 获取实体集合（排序）
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_PF_MENU>> OrderEntities([FromBody]KeywordFilter filter)
        {
            // Adds a rule to the caller's filter so that only rows with PLATFORM_CATEGORY 0 come
            // back. FilterGroup and its Rules must be non-null, or this line throws before any
            // query runs.
            filter.FilterGroup.Rules.Add(new FilterRule { Field = "PLATFORM_CATEGORY", Operate = FilterOperate.Equal, Value = 0 });
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 获取实体集合（排序）
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("NWOrderEntities")]
        public JsonActionResult<IEnumerable<T_PF_MENU>> NWOrderEntities([FromBody]KeywordFilter filter)
        {
            // Same query as OrderEntities, but pinned to PLATFORM_CATEGORY 1, which is the value
            // NWUpdate writes.
            filter.FilterGroup.Rules.Add(new FilterRule { Field = "PLATFORM_CATEGORY", Operate = FilterOperate.Equal, Value = 1 });
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 获取分页集合
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_PF_MENU> Paged([FromBody]KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 获取分页集合（排序）
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_PF_MENU> OrderPaged([FromBody]KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 更新实体
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody]T_PF_MENU entity)
        {
            return SafeExecute(() =>
            {
                // Every menu saved here is flagged as a permission menu, whatever the client sent.
                // PLATFORM_CATEGORY is left as received.
                entity.IS_PERMISSION_MENU = true;
                return UpdateEntity<T_PF_MENU>(entity);
            });
        }

        /// <summary>
        /// 更新北台菜单实体
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("NWUpdate")]
        public JsonActionResult<bool> NWUpdate([FromBody]T_PF_MENU entity)
        {
            return SafeExecute(() =>
            {
                // Forces the row into category 1, so it is returned by NWOrderEntities and not by
                // OrderEntities, which filters on 0.
                entity.PLATFORM_CATEGORY = 1;
                entity.IS_PERMISSION_MENU = true;
                return UpdateEntity<T_PF_MENU>(entity);
            });
        }

        /// <summary>
        /// 递归获取字节点id
        /// </summary>
        /// <param name="parendIds"></param>
        /// <param name="childIds"></param>
        private void GetChildIds(List<Guid> parendIds, List<Guid> childIds)
        {
            // Finds the direct children of every id in parendIds in one query. A null PARENT_ID is
            // compared as Guid.Empty, so root menus match only if Guid.Empty is among the parents.
            List<Guid> ids = GetEntities<T_PF_MENU>(t => parendIds.Contains(t.PARENT_ID ?? Guid.Empty), new BaseFilter()).Select(t => t.ID).ToList();
            if (ids != null && ids.Count > 0)
            {
                childIds.AddRange(ids);
                // Recurses with only the newly found level, so each call goes one generation
                // deeper. For example, deleting A, whose child is B, whose child is C, collects
                // [B], then [C], then stops on an empty result, leaving [A, B, C].
                GetChildIds(ids, childIds);
            }
        }

        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return SafeExecute(() =>
            {
                // A null or empty id deletes nothing and reports false.
                if (string.IsNullOrEmpty(id))
                    return false;
                else
                {
                    List<Guid> deleteIds = new List<Guid>();
                    // The Guid constructor throws on a string that is not a GUID, before anything
                    // is queried or deleted.
                    deleteIds.Add(new Guid(id));
                    // Kept apart from deleteIds: deleteIds gathers the node and all its
                    // descendants, while this list only seeds the first level of the child search.
                    List<Guid> parendIds = new List<Guid>();
                    parendIds.Add(new Guid(id));
                    GetChildIds(parendIds, deleteIds); //根据父类型递归删除字节点
                    // One delete covers the node and its whole collected subtree, so children are
                    // removed in the same call as their parent.
                    TreeDeleteEntity<T_PF_MENU>(t => deleteIds.Contains(t.ID));
                    return true;
                }
            });
        }

        /// <summary>
        /// 批量删除实体
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return SafeExecute(() =>
            {
                if (string.IsNullOrEmpty(ids))
                    return false;
                else
                {
                    // Empty segments are dropped, so "a,,b" yields two ids, and a lone "," yields
                    // none, which returns false below.
                    string[] idarray = ids.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    if (idarray == null || idarray.Length == 0)
                        return false;
                    else
                    {
                        List<Guid> deleteIds = new List<Guid>();
                        List<Guid> parendIds = new List<Guid>();
                        // Each id seeds both the delete list and the first search level, so the
                        // subtrees under all selected menus are gathered in a single GetChildIds
                        // walk. An id that is also a descendant of another selected id appears
                        // twice, which the Contains test in the delete tolerates.
                        idarray.ForEach(t =>
                        {
                            deleteIds.Add(new Guid(t));
                            parendIds.Add(new Guid(t));
                        });

                        GetChildIds(parendIds, deleteIds); //根据父类型递归删除字节点
                        TreeDeleteEntity<T_PF_MENU>(t => deleteIds.Contains(t.ID));
                        return true;
                    }
                }
            });
        }

        /// <summary>
        /// 获取实体对象
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_PF_MENU> Get([FromBody]KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }

        /// <summary>
        /// 分页查询菜单图标表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPagedIcon")]
        public PagedActionResult<T_BD_PICTURE> OrderPagedIcon([FromBody] KeywordPageFilter filter)
        {
            return SafeGetPagedData<T_BD_PICTURE>((result) =>
            {
                string enumCode = "MENUICON";
                // Needs a T_FM_ENUM row whose CODE is MENUICON; its ID is the key that picture
                // rows carry in ENUM_ID.
                var enumId = GetEntity<T_FM_ENUM>(x => x.CODE == enumCode);
                // Pages the matching pictures with the Nav_PictureFiles navigation loaded, then
                // copies the page rows and the total count into the result object.
                var data = GetOrderPageEntities<T_BD_PICTURE>(x => x.ENUM_ID == enumId.ID, filter, "Nav_PictureFiles");
                result.Data = data.Data;
                result.TotalCount = data.TotalCount;
            });
        }

        /// <summary>
        /// 分页查询APP菜单图片表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("AppMenuPic")]
        public PagedActionResult<T_BD_PICTURE> AppMenuPic([FromBody] KeywordPageFilter filter)
        {
            return SafeGetPagedData<T_BD_PICTURE>((result) =>
            {
                // Same lookup as OrderPagedIcon, but for pictures grouped under the APPPIC enum
                // code.
                string enumCode = "APPPIC";
                var enumId = GetEntity<T_FM_ENUM>(x => x.CODE == enumCode);
                var data = GetOrderPageEntities<T_BD_PICTURE>(x => x.ENUM_ID == enumId.ID, filter, "Nav_PictureFiles");
                result.Data = data.Data;
                result.TotalCount = data.TotalCount;
            });
        }
        #endregion
    }
}
