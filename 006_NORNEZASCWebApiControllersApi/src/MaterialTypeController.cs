/*
 * Serves T_CM_MATERIAL_TYPE records over HTTP under api/CM/MaterialType. Every action is a single
 * delegation to a Wit-prefixed method of the base AuthorizeApiController<T_CM_MATERIAL_TYPE>, so
 * all query, paging, save and delete behaviour comes from that base class. Nothing is cached or
 * shared between actions, and they can be called in any order. Filters and entities are bound from
 * JSON bodies on POST, and delete keys are bound from GET query parameters.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.Infrastructure.Api.Filter;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.CM;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    /// <summary>
    ///  控制器(T_CM_MATERIAL_TYPE)
    /// </summary>
    [Route("api/CM/MaterialType")]
    public class MaterialTypeController : AuthorizeApiController<T_CM_MATERIAL_TYPE>
    {
        /// <summary>
        /// 获取所有数据（用于下拉框绑定数据）
        /// </summary>
        /// <param name="filter"></param>
        /// <returns>Json</returns>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_CM_MATERIAL_TYPE>> Entities([FromBody] KeywordFilter filter)
        {
            // Passing null as the first argument leaves the KeywordFilter from the body as the
            // only input that this action gives to WitEntities.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 获取所有数据排序（用于下拉框绑定数据）
        /// </summary>
        /// <param name="filter"></param>
        /// <returns>Json</returns>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_CM_MATERIAL_TYPE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Differs from Entities only in calling WitOrderEntities, which is the ordered form.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 分页查询实体列表 
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_CM_MATERIAL_TYPE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The paging request arrives as a KeywordPageFilter and the answer is a
            // PagedActionResult of material types.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        ///  分页查询实体列表（排序的）
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_CM_MATERIAL_TYPE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Ordered form of Paged, with the same null first argument.
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        ///  通过传递ID进行删除
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // id is bound from the query string, for example GET api/CM/MaterialType/Delete?id=7;
            // if it is left out, null is forwarded.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 新建(或修改)实体数据
        /// </summary>
        /// <param name="entity">实体对象</param>
        /// <returns></returns>
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_CM_MATERIAL_TYPE entity)
        {
            // The body is forwarded untouched, and this action adds no validation.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量新建(或修改)实体数据
        /// </summary>
        /// <param name="entity">实体对象</param>
        /// <returns></returns>
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_CM_MATERIAL_TYPE> entity)
        {
            // entity?.Data turns a null request body into a null argument instead of an exception,
            // and only the Data member of the batch model is passed on.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量物理删除
        /// </summary>
        /// <param name="ids">keyValues主键</param>
        /// <returns></returns>
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The whole key list is one string named ids, and it is handed on without being parsed
            // here.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 获取单体实体
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_CM_MATERIAL_TYPE> Get([FromBody] KeywordFilter filter)
        {
            // Yields a single T_CM_MATERIAL_TYPE chosen by a KeywordFilter, unlike Entities, which
            // returns a list.
            return WitEntity(null, filter);
        }
    }
}
