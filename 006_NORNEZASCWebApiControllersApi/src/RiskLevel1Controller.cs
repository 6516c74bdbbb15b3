/*
 * Exposes HTTP endpoints under api/BI/RiskLevel1 to list, page, fetch, update and delete
 * T_BI_RISK_LEVEL1 records. Every action is a single statement that passes its bound input to an
 * inherited AuthorizeApiController helper, so querying and persistence happen in the base class.
 * The class declares no fields, so its actions share no state of their own.
 */
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities;
using NORNEZA.MS.Domain.Entities.BI;
using NORNEZA.Utility;
using Autofac;
using Microsoft.AspNetCore.Mvc;
using System.Collections;
using System.Collections.Generic;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    /// <summary>
    /// 敏感性等级表
    /// </summary>
    [Route("api/BI/RiskLevel1")]
    public class RiskLevel1Controller : AuthorizeApiController<T_BI_RISK_LEVEL1>
    {
        #region 核心业务接口
        /// <summary>
        /// 查询敏感性等级表列表
        /// </summary>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_BI_RISK_LEVEL1>> Entities([FromBody] KeywordFilter filter)
        {
            // Combined with the class route, this answers POST api/BI/RiskLevel1/Entities. Null
            // fills the helper's first parameter, as it does in every query action here.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 按设置的排序列表查询敏感性等级表列表
        /// </summary>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_BI_RISK_LEVEL1>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Differs from Entities only in calling WitOrderEntities.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 分页查询敏感性等级表列表
        /// </summary>
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_BI_RISK_LEVEL1> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Takes a KeywordPageFilter and returns a PagedActionResult rather than a plain list.
            return WitPaged(null, pageFilter);
        }
        /// <summary>
        /// 按设置的排序列表查询敏感性等级表分页列表
        /// </summary>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_BI_RISK_LEVEL1> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // The paged form of OrderEntities, with the same null first argument.
            return WitOrderPaged(null, pageFilter);
        }


        /// <summary>
        /// 删除敏表层级
        /// </summary>
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Because the action is bound to GET, id comes from the query string or route and is
            // forwarded without any check.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新敏感性等级表记录
        /// </summary>
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody]T_BI_RISK_LEVEL1 entity)
        {
            // The entity read from the JSON body goes to WitUpdate unchanged.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新敏感性等级表记录
        /// </summary>
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody]NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_BI_RISK_LEVEL1> entity)
        {
            // Because of ?., a null body model hands null to WitBantchUpdate instead of throwing
            // here.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除多个敏感性等级表记录
        /// </summary>
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // ids is one string covering several records, and this action does no parsing.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 查询指定标识的敏感性等级表记录
        /// </summary>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_BI_RISK_LEVEL1> Get([FromBody] KeywordFilter filter)
        {
            // Locates the record by a KeywordFilter in the body, not by an id as Delete does.
            return WitEntity(null, filter);
        }

        #endregion

    }
}
