/*
 * Serves HTTP endpoints under api/HM/OtherApproveLog to list, page, fetch, save and delete
 * T_HM_OTHER_APPROVE_LOG records. Each action only binds the request and returns the result of one
 * inherited Wit* method of AuthorizeApiController. POST actions read a JSON body, and the two GET
 * deletes read a plain string. The controller holds no fields, so its actions share no state and
 * need no call order.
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
    /// T_HM_OTHER_APPROVE_LOG接口控制器.
    /// </summary>
    /// <remarks>uid:d662623f-72a5-49e7-9cf3-c98532ac7e7d	T_HM_OTHER_APPROVE_LOG.</remarks>
    [Route("api/HM/OtherApproveLog")]
    public class OtherApproveLogController : AuthorizeApiController<T_HM_OTHER_APPROVE_LOG>
    {
        #region Entities

        /// <summary>
        /// 数据列表.
        /// </summary>
        /// <param name="filter">过滤参数集合</param>
        /// <returns>JsonActionResult</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_OTHER_APPROVE_LOG>> Entities([FromBody] KeywordFilter filter)
        {
            // Null goes in as the first argument. A missing JSON body leaves filter null, and it
            // is still forwarded without a check.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 数据列表.
        /// </summary>
        /// <param name="filter">过滤参数集合</param>
        /// <returns>JsonActionResult</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_OTHER_APPROVE_LOG>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Takes the same arguments as Entities. The only difference is that it calls
            // WitOrderEntities instead of WitEntities.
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
        public PagedActionResult<T_HM_OTHER_APPROVE_LOG> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The paged result is built entirely by WitPaged. This action supplies no default page
            // values.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 分页数据.
        /// </summary>
        /// <param name="pageFilter">分页条件</param>
        /// <returns>PagedActionResult</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_OTHER_APPROVE_LOG> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Mirrors Paged but calls WitOrderPaged. Both pass null first, so change them
            // together.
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
            // id has no binding attribute, so it comes from request values such as Delete?id=
            // followed by the value. A missing id arrives as null.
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
        public JsonActionResult<bool> Update([FromBody] T_HM_OTHER_APPROVE_LOG entity)
        {
            // The body-bound entity reaches WitUpdate unvalidated. A missing body passes null.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量保存.
        /// </summary>
        /// <param name="entity">更新信息</param>
        /// <returns>JsonActionResult</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_OTHER_APPROVE_LOG> entity)
        {
            // The ?. operator turns a missing body into a null argument instead of a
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
            // ids is one string bound like Delete's id and passed unsplit to WitRealBatchDelete.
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
        public JsonActionResult<T_HM_OTHER_APPROVE_LOG> Get([FromBody] KeywordFilter filter)
        {
            // Uses the KeywordFilter shape of Entities, but the result holds a single record.
            return WitEntity(null, filter);
        }

        #endregion Entity
    }
}
