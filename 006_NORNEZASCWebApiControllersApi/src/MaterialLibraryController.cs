/*
 * Handles HTTP endpoints for T_CM_MATERIAL_LIBRARY records, with action routes appended to
 * api/CM/MaterialLibrary, for example GET api/CM/MaterialLibrary/BatchDelete?ids=1,2. Each action
 * forwards its input in one call to a Wit-prefixed method of AuthorizeApiController and returns
 * that result, so the real work lives in the base class. Lists, pages, single reads and saves use
 * POST with JSON bodies. Deletes use GET with query-string ids.
 */
using System.Collections.Generic;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.CM;
using NORNEZA.Utility;
using Autofac;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    /// <summary>
    /// 物料库控制器
    /// </summary>
    [Route("api/CM/MaterialLibrary")]
    public class MaterialLibraryController : AuthorizeApiController<T_CM_MATERIAL_LIBRARY>
    {
        #region 方法
        /// <summary>
        /// 获取实体集合
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_CM_MATERIAL_LIBRARY>> Entities([FromBody] KeywordFilter filter)
        {
            // Hands WitEntities null first and the posted filter second.
            return base.WitEntities(null, filter);
        }

        /// <summary>
        /// 按主键排序，获取实体集合
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_CM_MATERIAL_LIBRARY>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Same call shape as Entities but through WitOrderEntities, so changes to filter
            // handling belong in both.
            return base.WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 获取分页列表
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_CM_MATERIAL_LIBRARY> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paging values come from the JSON body, and WitPaged builds the result.
            return base.WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 按主键排序，获取分页列表
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_CM_MATERIAL_LIBRARY> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Uses the same null-then-filter arguments as Paged.
            return base.WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="id">主键</param>
        /// <returns></returns>
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Gets id from the query, as in GET api/CM/MaterialLibrary/Delete?id=30, with no check
            // here.
            return base.WitRealDelete(id);
        }

        /// <summary>
        /// 更新实体，无则创建，有则更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_CM_MATERIAL_LIBRARY entity)
        {
            // The material record posted as JSON goes straight to WitUpdate.
            return base.WitUpdate(entity);
        }

        /// <summary>
        /// 批量新建或更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_CM_MATERIAL_LIBRARY> entity)
        {
            // The null-conditional operator sends null rather than throwing here when the body is
            // absent, and only Data is passed.
            return base.WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除,多个ID以英文逗号分割
        /// </summary> 
        /// <param name="ids">主键</param> 
        /// <returns></returns>
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The comma-separated ids are passed as one string and not split here.
            return base.WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_CM_MATERIAL_LIBRARY> Get([FromBody] KeywordFilter filter)
        {
            // Uses the filter type from Entities but returns one material record.
            return base.WitEntity(null, filter);
        }
        #endregion
    }
}
