/*
 * Provides HTTP access to T_FM_JOB_ACTIVITY_COMPLETION records under api/FM/JobActivityCompletion.
 * Each action hands its bound input to a helper of
 * AuthorizeApiController<T_FM_JOB_ACTIVITY_COMPLETION> and returns the result unchanged. Listing,
 * paging, saving and deleting are therefore all defined by the base class. POST carries JSON
 * bodies. GET is used only by the two delete actions, which read keys from the query string.
 */
using Microsoft.AspNetCore.Mvc;

using System.Collections.Generic;
using System.Linq.Expressions;
using System.Text.Json;

using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.FM.WebApi.Controllers.Api
{
    /// <summary>
    /// Each action path is this prefix plus its own segment, e.g.
    /// api/FM/JobActivityCompletion/Update.
    /// </summary>
    [Route("api/FM/JobActivityCompletion")]
    public class JobActivityCompletionController: AuthorizeApiController<T_FM_JOB_ACTIVITY_COMPLETION>
    {
        /// <summary>
        /// 取实体集合
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_JOB_ACTIVITY_COMPLETION>> Entities([FromBody] KeywordFilter filter)
        {
            // null fills the first parameter, and the filter is forwarded exactly as deserialized.
            return WitEntities(null, filter);
        }
        
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_JOB_ACTIVITY_COMPLETION>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Same request shape as Entities, routed to the ordering helper instead.
            return WitOrderEntities(null, filter);
        }
        
        /// <summary>
        /// 返回分页列表
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_FM_JOB_ACTIVITY_COMPLETION> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The KeywordPageFilter body carries both the search keyword and the paging values.
            return WitPaged(null, pageFilter);
        }
        
        /// <summary>
        /// 返回分页列表
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_FM_JOB_ACTIVITY_COMPLETION> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }


        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The id comes from the query string and is not validated in this action.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 实体修改或添加
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_JOB_ACTIVITY_COMPLETION entity)
        {
            // The whole entity is forwarded, and WitUpdate decides whether it is new or existing.
            return WitUpdate(entity);
        }


        /// <summary>
        /// 批量更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_FM_JOB_ACTIVITY_COMPLETION> entity)
        {
            // A null body becomes a null argument through the null-conditional rather than an
            // exception here.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // Splitting the comma-style ids string, if any, is left to WitRealBatchDelete.
            return WitRealBatchDelete(ids);
        }
        /// <summary>
        /// 取实体
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_FM_JOB_ACTIVITY_COMPLETION> Get([FromBody] KeywordFilter filter)
        {
            // Takes the same filter as Entities but returns one record.
            return WitEntity(null, filter);
        }
    }
}
