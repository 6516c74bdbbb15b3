/*
 * Serves HTTP endpoints under api/HM/Request to list, page, fetch, save and delete T_HM_REQUEST
 * records. Each action only binds the request and returns the result of one inherited Wit* method
 * of AuthorizeApiController, whose generic argument fixes the entity type. POST actions read a
 * JSON body, and the two GET deletes read a plain string. No fields exist, so the actions share no
 * state.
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
    /// T_HM_REQUEST接口控制器.
    /// </summary>
    /// <remarks>uid:30c367d6-c4c9-4149-a4fa-28aa134c427b	T_HM_REQUEST.</remarks>
    [Route("api/HM/Request")]
    public class RequestController : AuthorizeApiController<T_HM_REQUEST>
    {
        #region Entities

        /// <summary>
        /// 数据列表.
        /// </summary>
        /// <param name="filter">过滤参数集合</param>
        /// <returns>JsonActionResult</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_REQUEST>> Entities([FromBody] KeywordFilter filter)
        {
            // Null goes in first, then the body filter. A missing JSON body leaves filter null,
            // which is forwarded unchecked.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 数据列表.
        /// </summary>
        /// <param name="filter">过滤参数集合</param>
        /// <returns>JsonActionResult</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_REQUEST>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Takes the same arguments as Entities, but calls WitOrderEntities instead.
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
        public PagedActionResult<T_HM_REQUEST> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // WitPaged builds the whole paged result. No default page values are applied here.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 分页数据.
        /// </summary>
        /// <param name="pageFilter">分页条件</param>
        /// <returns>PagedActionResult</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_REQUEST> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Mirrors Paged with WitOrderPaged. Both pass null first, so change them together.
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
            // id has no binding attribute, so it is read from request values such as the query
            // string. A missing id arrives as null.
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
        public JsonActionResult<bool> Update([FromBody] T_HM_REQUEST entity)
        {
            // The entity from the JSON body goes to WitUpdate without validation or defaults.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量保存.
        /// </summary>
        /// <param name="entity">更新信息</param>
        /// <returns>JsonActionResult</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_REQUEST> entity)
        {
            // ?. turns a missing body into a null argument rather than a NullReferenceException.
            // Only Data reaches WitBantchUpdate.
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
            // ids is one string, not an array. It is handed over unsplit, so any separator
            // handling happens in WitRealBatchDelete.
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
        public JsonActionResult<T_HM_REQUEST> Get([FromBody] KeywordFilter filter)
        {
            // Accepts the same KeywordFilter as Entities but returns one typed record.
            return WitEntity(null, filter);
        }

        #endregion Entity
    }
}
