/*
 * Provides T_PF_FDDEBACK endpoints under api/PF/Fddeback, and every action simply returns the
 * matching helper call from AuthorizeApiController<T_PF_FDDEBACK>. Reading goes through four
 * filter-based query actions plus Get for a single record. Changes go through Update, BatchUpdate,
 * Delete and BatchDelete. Since nothing is validated or transformed here, any rule about input or
 * output belongs to the base helpers.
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
    /// 反馈表
    /// </summary>
    [Route("api/PF/Fddeback")]
    public class FddebackController : AuthorizeApiController<T_PF_FDDEBACK>
    {
        #region 查询数据

        /// <summary>
        /// Null is passed first in each read call, and the body filter is handed on as received,
        /// including when it is null.
        /// </summary>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_PF_FDDEBACK>> Entities([FromBody] KeywordFilter filter)
        {
            return this.WitEntities(null, filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_PF_FDDEBACK>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return this.WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_PF_FDDEBACK> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return this.WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_PF_FDDEBACK> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return this.WitOrderPaged(null, pageFilter);
        }

        #endregion

        #region 异动数据

        /// <summary>
        /// Delete is a GET action, so id is bound from the query string, for example
        /// api/PF/Fddeback/Delete?id=... .
        /// </summary>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(String id)
        {
            return this.WitRealDelete(id);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_PF_FDDEBACK entity)
        {
            return this.WitUpdate(entity);
        }

        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_PF_FDDEBACK> entity)
        {
            // entity?.Data sends null to WitBantchUpdate when no body is posted, instead of
            // failing in this method.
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
        /// Get reuses the KeywordFilter body shape of Entities but returns one T_PF_FDDEBACK
        /// through WitEntity.
        /// </summary>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_PF_FDDEBACK> Get([FromBody] KeywordFilter filter)
        {
            return this.WitEntity(null, filter);
        }

        #endregion
    }
}
