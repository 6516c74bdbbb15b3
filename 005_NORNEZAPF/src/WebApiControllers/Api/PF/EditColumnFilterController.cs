/*
 * Serves HTTP endpoints for reading and maintaining edit-box filter condition detail records
 * (T_PF_EDIT_COLUMN_FILTER). Every query endpoint passes null and the request filter straight to
 * an inherited Wit* helper. Each write endpoint runs inside SafeExecute and calls
 * IPFFormService.CreateFormConfigVersion with the FormConfig kind. Update makes that call after
 * saving the record, while Delete and BatchDelete make it before removing anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Utility;
using NORNEZA.Infrastructure.Core;


namespace NORNEZA.PF.WebApiControllers.Api.PF
{
    /// <summary>
    /// 编辑表单--编辑框过滤条件明细资源控器制。
    /// </summary>
    [Route("api/PF/EditColumnFilter")]
    [RootOrg]
    public class EditColumnFilterController : AuthorizeApiController<T_PF_EDIT_COLUMN_FILTER>
    {
        /// <summary>
        /// 根据查询条件获取编辑框过滤条件明细集合数据【查询】
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_PF_EDIT_COLUMN_FILTER>> Entities([FromBody] KeywordFilter filter)
        {
            // The same null-plus-filter call pattern is used by Entities, OrderEntities, Paged,
            // OrderPaged and Get, so each differs only in which base helper it calls.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 根据查询条件获取编辑框过滤条件明细集合数据【查询排序】
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_PF_EDIT_COLUMN_FILTER>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 根据查询条件获取编辑框过滤条件明细分页集合数据【查询】
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_PF_EDIT_COLUMN_FILTER> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }


        /// <summary>
        /// 根据查询条件获取编辑框过滤条件明细分页集合数据【查询排序】
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_PF_EDIT_COLUMN_FILTER> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 更新编辑框过滤条件明细【修改】
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_PF_EDIT_COLUMN_FILTER entity)
        {
            return SafeExecute(() =>
            {
                // The parent edit column is read with the record's EDIT_COLUMN_ID as the key and
                // ORG_ID as the org, using Guid.Empty when ORG_ID is null.
                var editcolumn = GetEntityByRedis<T_PF_EDIT_COLUMN>(entity.EDIT_COLUMN_ID.ToString(), entity.ORG_ID ?? Guid.Empty);
                // PAGE_EDIT_ID is copied from the parent column before saving, so any value the
                // client sent for it is overwritten.
                entity.PAGE_EDIT_ID = editcolumn.PAGE_EDIT_ID;

                UpdateEntity(entity);
                var service = ServiceLocator.Instance.GetService<IPFFormService>();
                // The version call receives the saved record's own ID, not the parent column's ID.
                service.CreateFormConfigVersion(BaseData.Domain.Enums.PFFormConfigVersionEnum.FormConfig, entity.ID.ToString());
                return true;
            });
        }

        /// <summary>
        /// 根据ID删除编辑框过滤条件明细【删除】
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return SafeExecute(() =>
            {
                var service = ServiceLocator.Instance.GetService<IPFFormService>();
                // The version call gets the raw id string before it is parsed, so it runs even
                // when the parse on the next lines fails.
                service.CreateFormConfigVersion(BaseData.Domain.Enums.PFFormConfigVersionEnum.FormConfig, id);
                List<Guid> ids = new List<Guid>();
                // new Guid throws FormatException if id is not a valid GUID string.
                ids.Add(new Guid(id));
                DoDelete(ids);
                return true;
            });
        }

        /// <summary>
        /// Both Delete and BatchDelete use this helper, which removes every filter record whose ID
        /// is in the list.
        /// </summary>
        private void DoDelete(List<Guid> ids)
        {
            DeleteEntity<T_PF_EDIT_COLUMN_FILTER>(t => ids.Contains(t.ID));
        }

        /// <summary>
        ///  根据ID批量删除编辑框过滤条件明细【删除】
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return SafeExecute(() =>
            {
                var service = ServiceLocator.Instance.GetService<IPFFormService>();
                service.CreateFormConfigVersion(BaseData.Domain.Enums.PFFormConfigVersionEnum.FormConfig, ids);
                // Example: "a1,,b2" splits into two entries because empty entries are dropped. A
                // null or empty string gives a null list instead of an empty one.
                List<Guid> guidList = string.IsNullOrEmpty(ids) ? null : ids.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(t => new Guid(t)).ToList();
                // When the list is null or empty, nothing is deleted but the endpoint still
                // returns true.
                if (guidList != null && guidList.Count > 0)
                    DoDelete(guidList);
                return true;
            });
        }

        /// <summary>
        /// 根据ID获取编辑框过滤条件明细查询【查询】
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_PF_EDIT_COLUMN_FILTER> Get([FromBody] KeywordFilter filter)
        {
            // Get uses the same KeywordFilter body as Entities but calls WitEntity, so the
            // response holds a single record.
            return WitEntity(null, filter);
        }
    }
}
