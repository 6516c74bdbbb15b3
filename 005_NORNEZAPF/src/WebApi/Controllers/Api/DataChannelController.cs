/*
 * Maps the api/PF/DataChannel routes onto generic list, page, update, delete and single-get
 * helpers of AuthorizeApiController<T_PF_DATA_CHANNEL>. Each action body is one return statement.
 * The first argument of every read call is null and the request filter is passed through as
 * received. The class declares no fields, so the results depend only on the request and on the
 * inherited helpers.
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
    /// 数据渠道
    /// </summary>
    [Route("api/PF/DataChannel")]
    public class DataChannelController : AuthorizeApiController<T_PF_DATA_CHANNEL>
    {
        #region 查询数据

        /// <summary>
        /// Entities and OrderEntities share the same KeywordFilter body and differ only in calling
        /// WitEntities or WitOrderEntities.
        /// </summary>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_PF_DATA_CHANNEL>> Entities([FromBody] KeywordFilter filter)
        {
            return this.WitEntities(null, filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_PF_DATA_CHANNEL>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return this.WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_PF_DATA_CHANNEL> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return this.WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_PF_DATA_CHANNEL> OrderPaged([FromBody] KeywordPageFilter pageFilter)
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
        public JsonActionResult<bool> Update([FromBody] T_PF_DATA_CHANNEL entity)
        {
            return this.WitUpdate(entity);
        }

        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_PF_DATA_CHANNEL> entity)
        {
            // Only entity?.Data reaches WitBantchUpdate, so a null body becomes a null argument
            // rather than an exception at this line.
            return this.WitBantchUpdate(entity?.Data);
        }

        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(String ids)
        {
            return this.WitRealBatchDelete(ids);
        }

        #endregion

        #region 公开数据

        /// <summary>
        /// Get uses the same KeywordFilter body as Entities but calls WitEntity, so it returns one
        /// T_PF_DATA_CHANNEL rather than a list.
        /// </summary>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_PF_DATA_CHANNEL> Get([FromBody] KeywordFilter filter)
        {
            return this.WitEntity(null, filter);
        }

        #endregion
    }
}
