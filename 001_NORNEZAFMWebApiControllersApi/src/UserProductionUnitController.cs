/*
 * Serves HTTP query, update and delete endpoints for T_FM_USER_PRODUCTION_UNIT records, each
 * action forwarding in one call to a Wit-prefixed helper inherited from AuthorizeApiController.
 * The controller declares no fields and needs no call order; filters and entities arrive as JSON
 * bodies, while both delete actions are GETs that read their keys from the query string.
 */
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.FM.WebApi.Controllers.Api
{

    /// <summary>
    /// 用户工区接口
    /// </summary>
    [Route("api/FM/UserProductionUnit")]
    public class UserProductionUnitController : AuthorizeApiController<T_FM_USER_PRODUCTION_UNIT>
    {
        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_USER_PRODUCTION_UNIT>> Entities([FromBody] KeywordFilter filter)
        {
            // Passes null as the helper's first argument and the posted filter unchanged,
            // returning a collection.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 带排序功能查询
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_USER_PRODUCTION_UNIT>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Takes the same arguments as Entities; any ordering happens inside WitOrderEntities,
            // not here.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 分页查询
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_FM_USER_PRODUCTION_UNIT> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Page settings travel inside the KeywordPageFilter, and the result is a
            // PagedActionResult rather than a JsonActionResult.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 带排序功能的分页查询
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_FM_USER_PRODUCTION_UNIT> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Mirrors Paged but calls the ordering helper, just as OrderEntities mirrors Entities.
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
            // With no [FromBody], this GET action binds id from the query string.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 编辑
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_USER_PRODUCTION_UNIT entity)
        {
            // The entity is deserialized from the JSON body and handed to WitUpdate as received.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量修改（必须包含主键）
        /// </summary>
        /// <param name="entity">数据</param>
        /// <returns></returns>
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_FM_USER_PRODUCTION_UNIT> entity)
        {
            // The null-conditional passes null on when the body is absent, rather than throwing
            // here; only Data reaches the helper.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        /// <param name="ids">以@分割</param>
        /// <returns></returns>
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The whole ids value from the query string is passed on unsplit.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_FM_USER_PRODUCTION_UNIT> Get([FromBody] KeywordFilter filter)
        {
            // Takes the same filter as Entities, but WitEntity yields a single record instead of a
            // collection.
            return WitEntity(null, filter);
        }
    }
}
