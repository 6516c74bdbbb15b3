/*
 * Serves HTTP endpoints under api/HM/RiskType to list, page, fetch, save and delete T_HM_RISK_TYPE
 * records. Each action only binds input, either a JSON body for POST or a plain string for the two
 * GET deletes, and returns one inherited Wit* call on AuthorizeApiController, typed by its generic
 * argument. The class holds no fields, so any action can be called alone and in any order.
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
    /// T_HM_RISK_TYPE接口控制器.
    /// </summary>
    /// <remarks>uid:501474ee-fcbc-41d2-93b2-4a639748bdae	T_HM_RISK_TYPE.</remarks>
    [Route("api/HM/RiskType")]
    public class RiskTypeController : AuthorizeApiController<T_HM_RISK_TYPE>
    {
        #region Entities

        /// <summary>
        /// 数据列表.
        /// </summary>
        /// <param name="filter">过滤参数集合</param>
        /// <returns>JsonActionResult</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_RISK_TYPE>> Entities([FromBody] KeywordFilter filter)
        {
            // Null is the first argument. A missing JSON body leaves filter null, which is passed
            // on without a check.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 数据列表.
        /// </summary>
        /// <param name="filter">过滤参数集合</param>
        /// <returns>JsonActionResult</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_RISK_TYPE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Same inputs as Entities. Only the called base method differs: WitOrderEntities.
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
        public PagedActionResult<T_HM_RISK_TYPE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // No paging defaults are applied here, and WitPaged produces the full result.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 分页数据.
        /// </summary>
        /// <param name="pageFilter">分页条件</param>
        /// <returns>PagedActionResult</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_RISK_TYPE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Mirrors Paged via WitOrderPaged. Both pass null first, so edit them together.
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
            // Without a binding attribute, id is read from request values such as Delete?id=
            // followed by the value. If it is absent, null is forwarded.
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
        public JsonActionResult<bool> Update([FromBody] T_HM_RISK_TYPE entity)
        {
            // The body-bound entity is forwarded to WitUpdate untouched and unvalidated.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量保存.
        /// </summary>
        /// <param name="entity">更新信息</param>
        /// <returns>JsonActionResult</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_RISK_TYPE> entity)
        {
            // ?. makes a missing body yield a null argument instead of throwing. Only the model's
            // Data is passed on.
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
            // ids arrives as a single string and is not split here before WitRealBatchDelete.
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
        public JsonActionResult<T_HM_RISK_TYPE> Get([FromBody] KeywordFilter filter)
        {
            // Reuses the KeywordFilter of Entities, but the result type carries one record.
            return WitEntity(null, filter);
        }

        #endregion Entity
    }
}
