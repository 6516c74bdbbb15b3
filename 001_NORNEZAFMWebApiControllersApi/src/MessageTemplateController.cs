/*
 * Exposes T_FM_MESSAGE_TEMPLATE records through HTTP endpoints under api/FM/MessageTemplate. Each
 * action binds its request input and delegates in a single call to an inherited
 * AuthorizeApiController helper, so this class adds no logic or state. Queries and updates take
 * JSON bodies over POST. The delete actions read their keys from the query string over GET.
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
    /// Combined with action routes into paths such as api/FM/MessageTemplate/BatchDelete.
    /// </summary>
    [Route("api/FM/MessageTemplate")]
    public class MessageTemplateController: AuthorizeApiController<T_FM_MESSAGE_TEMPLATE>
    {
        /// <summary>
        /// 取实体集合
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_MESSAGE_TEMPLATE>> Entities([FromBody] KeywordFilter filter)
        {
            // Forwards the body filter unchanged, with null as the first helper argument.
            return WitEntities(null, filter);
        }
        
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_MESSAGE_TEMPLATE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Shares the input of Entities but calls the ordered-list helper.
            return WitOrderEntities(null, filter);
        }
        
        /// <summary>
        /// 返回分页列表
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_FM_MESSAGE_TEMPLATE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paging parameters and keyword arrive together in one KeywordPageFilter body.
            return WitPaged(null, pageFilter);
        }
        
        /// <summary>
        /// 返回分页列表
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_FM_MESSAGE_TEMPLATE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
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
            // id is taken from the query string and passed as received.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 实体修改或添加
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_MESSAGE_TEMPLATE entity)
        {
            // One posted template covers both add and modify, with WitUpdate deciding which
            // applies.
            return WitUpdate(entity);
        }


        /// <summary>
        /// 批量更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_FM_MESSAGE_TEMPLATE> entity)
        {
            // The null-conditional means a missing body reaches WitBantchUpdate as null instead of
            // failing here.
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
            // ids is handed over as one string for WitRealBatchDelete to interpret.
            return WitRealBatchDelete(ids);
        }
        /// <summary>
        /// 取实体
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_FM_MESSAGE_TEMPLATE> Get([FromBody] KeywordFilter filter)
        {
            // Returns a single template using the same filter shape as Entities.
            return WitEntity(null, filter);
        }
    }
}
