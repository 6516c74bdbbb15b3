/*
 * Serves T_FM_HIDDEN_DANGER_RECTIFICATION records over HTTP at api/FM/HiddenDangerRectification.
 * Every action maps one route to one inherited AuthorizeApiController helper and returns that
 * helper's result directly, with no checks or state in this class. POST actions read JSON bodies.
 * The delete actions are GET requests whose keys come from the query string, so changing their
 * behaviour means changing the base helpers.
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
    /// Action routes append to this prefix, giving paths such as
    /// api/FM/HiddenDangerRectification/OrderPaged.
    /// </summary>
    [Route("api/FM/HiddenDangerRectification")]
    public class HiddenDangerRectificationController: AuthorizeApiController<T_FM_HIDDEN_DANGER_RECTIFICATION>
    {
        /// <summary>
        /// 取实体集合
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_HIDDEN_DANGER_RECTIFICATION>> Entities([FromBody] KeywordFilter filter)
        {
            // Passes null for the first helper argument and forwards the body filter without
            // inspecting it.
            return WitEntities(null, filter);
        }
        
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_HIDDEN_DANGER_RECTIFICATION>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Takes the same KeywordFilter as Entities but is routed to WitOrderEntities.
            return WitOrderEntities(null, filter);
        }
        
        /// <summary>
        /// 返回分页列表
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_FM_HIDDEN_DANGER_RECTIFICATION> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Everything needed for paging is carried by the KeywordPageFilter body.
            return WitPaged(null, pageFilter);
        }
        
        /// <summary>
        /// 返回分页列表
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_FM_HIDDEN_DANGER_RECTIFICATION> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Identical to Paged apart from calling the ordered paging helper.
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
            // id is a plain query-string value that is forwarded as received.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 实体修改或添加
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_HIDDEN_DANGER_RECTIFICATION entity)
        {
            // The posted record goes whole to WitUpdate, which handles both adding and modifying.
            return WitUpdate(entity);
        }


        /// <summary>
        /// 批量更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_FM_HIDDEN_DANGER_RECTIFICATION> entity)
        {
            // When the body is missing, the null-conditional passes null on rather than throwing
            // here.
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
            // The ids string reaches WitRealBatchDelete unsplit.
            return WitRealBatchDelete(ids);
        }
        /// <summary>
        /// 取实体
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_FM_HIDDEN_DANGER_RECTIFICATION> Get([FromBody] KeywordFilter filter)
        {
            // Returns a single record selected by the same filter type used for lists.
            return WitEntity(null, filter);
        }
    }
}
