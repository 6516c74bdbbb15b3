/*
 * Serves api/BI/RiskLevel2 with query, paging, single-record, update and delete actions for
 * T_BI_RISK_LEVEL2. Each action body is one return that forwards the bound request to an inherited
 * AuthorizeApiController helper, so no filtering or storage logic is written in this class. No
 * fields are declared, so no state is kept between these actions.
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
    /// 行业敏感性等级
    /// </summary>
    [Route("api/BI/RiskLevel2")]
    public class RiskLevel2Controller : AuthorizeApiController<T_BI_RISK_LEVEL2>
    {
        #region 核心业务接口
        /// <summary>
        /// 查询行业敏感性等级列表
        /// </summary>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_BI_RISK_LEVEL2>> Entities([FromBody] KeywordFilter filter)
        {
            // With the class route, this answers POST api/BI/RiskLevel2/Entities. Null fills the
            // helper's first parameter, and the filter is passed as given.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 按设置的排序列表查询行业敏感性等级列表
        /// </summary>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_BI_RISK_LEVEL2>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Same arguments as Entities, but it calls WitOrderEntities.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 分页查询行业敏感性等级列表
        /// </summary>
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_BI_RISK_LEVEL2> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Uses KeywordPageFilter and PagedActionResult where Entities uses KeywordFilter and a
            // list.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 按设置的排序列表查询行业敏感性等级分页列表
        /// </summary>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_BI_RISK_LEVEL2> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Combines the ordering helper with paging and keeps the null first argument.
            return WitOrderPaged(null, pageFilter);
        }


        /// <summary>
        /// 删除等级名称
        /// </summary>
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // This action is bound to GET, so id is taken from the query string or route values
            // and is not validated here.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新行业敏感性等级记录
        /// </summary>
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_BI_RISK_LEVEL2 entity)
        {
            // The body-bound entity reaches WitUpdate as is.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新行业敏感性等级记录
        /// </summary>
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_BI_RISK_LEVEL2> entity)
        {
            // The null-conditional means a missing model passes null Data instead of failing in
            // this method.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除多个行业敏感性等级记录
        /// </summary>
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The ids string is forwarded untouched; any splitting is not done in this action.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 查询指定标识的行业敏感性等级记录
        /// </summary>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_BI_RISK_LEVEL2> Get([FromBody] KeywordFilter filter)
        {
            // The record is chosen by a filter posted in the body, whereas Delete takes an id.
            return WitEntity(null, filter);
        }

        #endregion

    }
}
