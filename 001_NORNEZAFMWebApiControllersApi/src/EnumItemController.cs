/*
 * Exposes HTTP endpoints for T_FM_ENUM_ITEM records under api/FM/EnumItem. Each action binds its
 * input and passes it unchanged to a helper inherited from AuthorizeApiController<T_FM_ENUM_ITEM>,
 * which does the filtering, paging, persistence and result wrapping. The actions keep no state of
 * their own. Only the two delete actions use GET, taking their keys from the query string.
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
    /// This route is joined with each action's route, so Paged answers at api/FM/EnumItem/Paged.
    /// </summary>
    [Route("api/FM/EnumItem")]
    public class EnumItemController: AuthorizeApiController<T_FM_ENUM_ITEM>
    {
        /// <summary>
        /// 取实体集合
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_ENUM_ITEM>> Entities([FromBody] KeywordFilter filter)
        {
            // The first argument is null and the body filter is forwarded as is.
            return WitEntities(null, filter);
        }
        
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_ENUM_ITEM>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Takes the same inputs as Entities but sends them to the ordered-list helper instead.
            return WitOrderEntities(null, filter);
        }
        
        /// <summary>
        /// 返回分页列表
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_FM_ENUM_ITEM> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The paging values travel inside the KeywordPageFilter body.
            return WitPaged(null, pageFilter);
        }
        
        /// <summary>
        /// 返回分页列表
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_FM_ENUM_ITEM> OrderPaged([FromBody] KeywordPageFilter pageFilter)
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
            // id is bound from the query string and forwarded without any check here.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 实体修改或添加
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_ENUM_ITEM entity)
        {
            // This action does not decide between insert and update; the whole entity goes to
            // WitUpdate.
            return WitUpdate(entity);
        }


        /// <summary>
        /// 批量更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_FM_ENUM_ITEM> entity)
        {
            // The null-conditional turns a missing body into a null argument instead of a
            // NullReferenceException.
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
            // ids stays a single string, so any splitting into separate keys happens in
            // WitRealBatchDelete.
            return WitRealBatchDelete(ids);
        }
        /// <summary>
        /// 取实体
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_FM_ENUM_ITEM> Get([FromBody] KeywordFilter filter)
        {
            // Uses the same filter shape as Entities but returns a single entity.
            return WitEntity(null, filter);
        }
    }
}
