/*
 * Serves T_PF_COMPLAINT_LOG records under api/PF/ComplaintLog by forwarding every action to a
 * helper of the generic AuthorizeApiController base. No action adds logic of its own, so
 * behaviour, results and failure handling come from those helpers. Reads come in two flavours, a
 * KeywordFilter list and a KeywordPageFilter page, each with an ordered twin. Writes take either
 * an entity in the body or string ids from a GET request.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.BaseData.Domain.Entities.PF;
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
    /// 投诉记录
    /// </summary>
    [Route("api/PF/ComplaintLog")]
    public class ComplaintLogController : AuthorizeApiController<T_PF_COMPLAINT_LOG>
    {
        #region 查询数据

        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_PF_COMPLAINT_LOG>> Entities([FromBody] KeywordFilter filter)
        {
            return this.WitEntities(null, filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_PF_COMPLAINT_LOG>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return this.WitOrderEntities(null, filter);
        }

        /// <summary>
        /// Paged takes a KeywordPageFilter instead of a KeywordFilter and returns PagedActionResult
        /// instead of JsonActionResult, with null passed first as in the list actions.
        /// </summary>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_PF_COMPLAINT_LOG> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return this.WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_PF_COMPLAINT_LOG> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return this.WitOrderPaged(null, pageFilter);
        }

        #endregion

        #region 异动数据

        /// <summary>
        /// The route template has no id segment and there is no [FromBody], so id comes from the
        /// query string, for example GET api/PF/ComplaintLog/Delete?id=... .
        /// </summary>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(String id)
        {
            return this.WitRealDelete(id);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_PF_COMPLAINT_LOG entity)
        {
            return this.WitUpdate(entity);
        }

        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_PF_COMPLAINT_LOG> entity)
        {
            // The null-conditional read keeps a missing body from raising NullReferenceException
            // in this method, and WitBantchUpdate then gets null.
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

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_PF_COMPLAINT_LOG> Get([FromBody] KeywordFilter filter)
        {
            return this.WitEntity(null, filter);
        }

        #endregion
    }
}
