/*
 * Serves HTTP endpoints under api/HM/Risksource to list, page, fetch, save and delete
 * T_HM_RISKSOURCE records. Every action binds its input, a JSON body for POST or a plain string
 * for the two GET deletes, and returns one inherited Wit* method of AuthorizeApiController, whose
 * generic argument sets the entity type. No fields or shared state exist, so the actions are
 * independent of call order.
 */
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.HM;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Infrastructure;
using Microsoft.AspNetCore.Routing;
using Newtonsoft.Json;
using System.Net.Http;
using System.Web;
using NORNEZA.Utility;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    /// <summary>
    /// T_HM_RISKSOURCE接口控制器.
    /// </summary>
    /// <remarks>uid:c7a5041a-6234-4bb1-ae25-acd3d104845b	T_HM_RISKSOURCE.</remarks>
    [Route("api/HM/Risksource")]
    public class RisksourceController : AuthorizeApiController<T_HM_RISKSOURCE>
    {
        #region Entities

        /// <summary>
        /// 数据列表.
        /// </summary>
        /// <param name="filter">过滤参数集合</param>
        /// <returns>JsonActionResult</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_RISKSOURCE>> Entities([FromBody] KeywordFilter filter)
        {
            // Null goes in as the first argument. A missing JSON body leaves filter null, and it
            // is forwarded unchecked.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 数据列表.
        /// </summary>
        /// <param name="filter">过滤参数集合</param>
        /// <returns>JsonActionResult</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_RISKSOURCE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Identical inputs to Entities. The sole change is calling WitOrderEntities.
            return WitOrderEntities(null, filter);
        }

        #endregion Entities

        #region Paged

        /// <summary>
        /// 分页数据.
        /// </summary>
        /// <param name="pageFilter">分页条件</param>
        /// <returns>PagedActionResult</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_RISKSOURCE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // This action adds no page defaults, because WitPaged builds the paged result.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 分页数据.
        /// </summary>
        /// <param name="pageFilter">分页条件</param>
        /// <returns>PagedActionResult</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_RISKSOURCE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Mirrors Paged through WitOrderPaged. Both pass null first, so keep them aligned.
            return WitOrderPaged(null, pageFilter);
        }

        #endregion Paged

        #region Delete

        /// <summary>
        /// 删除.
        /// </summary>
        /// <param name="id">10字符编号</param>
        /// <returns>JsonActionResult</returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // id carries no binding attribute, so MVC reads it from request values such as the
            // query string. An absent id becomes null.
            return WitRealDelete(id);
        }

        #endregion Delete

        #region Update

        /// <summary>
        /// 保存.
        /// </summary>
        /// <param name="entity">实体信息</param>
        /// <returns>JsonActionResult</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_HM_RISKSOURCE entity)
        {
            // The entity deserialized from the body is passed to WitUpdate as is.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量保存.
        /// </summary>
        /// <param name="entity">更新信息</param>
        /// <returns>JsonActionResult</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_RISKSOURCE> entity)
        {
            // The null-conditional yields null for a missing body rather than a
            // NullReferenceException. Only Data is forwarded.
            return WitBantchUpdate(entity?.Data);
        }

        #endregion Update

        #region Delete

        /// <summary>
        /// 批量删除.
        /// </summary>
        /// <param name="ids">调用者的10字符编号数组</param>
        /// <returns>JsonActionResult</returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // ids is a single string forwarded unsplit, so parsing it is WitRealBatchDelete's job.
            return WitRealBatchDelete(ids);
        }

        #endregion Delete

        #region Entity

        /// <summary>
        /// 获取一条数据.
        /// </summary>
        /// <param name="filter">条件</param>
        /// <returns>JsonActionResult</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_HM_RISKSOURCE> Get([FromBody] KeywordFilter filter)
        {
            // Takes the KeywordFilter of Entities, but the result holds a single record.
            return WitEntity(null, filter);
        }

        #endregion Entity
    }
}
