/*
 * Publishes T_PF_DATA_FREQUENCY records at api/PF/DataFrequency through thin actions over the
 * AuthorizeApiController<T_PF_DATA_FREQUENCY> base. POST actions bind a filter or entity from the
 * JSON body. The two GET actions take their string argument from the query string, because neither
 * route template has a placeholder for it. Each action returns whatever result wrapper its base
 * helper builds, without changing it.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;

namespace NORNEZA.PF.WebApi.Controllers.Api
{
    /// <summary>
    /// 数据频率
    /// </summary>
    [Route("api/PF/DataFrequency")]
    public class DataFrequencyController : AuthorizeApiController<T_PF_DATA_FREQUENCY>
    {
        #region 查询数据

        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_PF_DATA_FREQUENCY>> Entities([FromBody] KeywordFilter filter)
        {
            return this.WitEntities(null, filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_PF_DATA_FREQUENCY>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return this.WitOrderEntities(null, filter);
        }

        /// <summary>
        /// The paged pair swaps KeywordFilter for KeywordPageFilter and returns PagedActionResult,
        /// with the same null first argument used by the list actions.
        /// </summary>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_PF_DATA_FREQUENCY> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return this.WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_PF_DATA_FREQUENCY> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return this.WitOrderPaged(null, pageFilter);
        }

        #endregion

        #region 异动数据

        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(String id)
        {
            return this.WitRealDelete(id);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_PF_DATA_FREQUENCY entity)
        {
            return this.WitUpdate(entity);
        }

        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_PF_DATA_FREQUENCY> entity)
        {
            // If the request body is absent, the ?. operator passes null on to WitBantchUpdate;
            // otherwise only the Data member is sent.
            return this.WitBantchUpdate(entity?.Data);
        }

        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(String ids)
        {
            // The ids string arrives from the query string, as in GET
            // api/PF/DataFrequency/BatchDelete?ids=..., and is forwarded without change.
            return this.WitRealBatchDelete(ids);
        }

        #endregion

        #region 公开数据

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_PF_DATA_FREQUENCY> Get([FromBody] KeywordFilter filter)
        {
            return this.WitEntity(null, filter);
        }

        #endregion
    }
}
