/*
 * Exposes T_OG_RELATED_USER_SIGN records at api/OG/RelatedUserSign, with routes such as POST
 * api/OG/RelatedUserSign/Update. Each action binds its request and immediately returns the result
 * of one inherited AuthorizeApiController method. All the real work therefore sits in inherited
 * code, and this controller holds no state.
 */
using System.Collections.Generic;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.OG;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    /// <summary>
    /// 相关用户签名
    /// </summary>
    [Route("api/OG/RelatedUserSign")]
    public class RelatedUserSignController : AuthorizeApiController<T_OG_RELATED_USER_SIGN>
    {

        #region override Action

        ///<summary>
        /// 不分页数据ation
        /// </summary>
        /// <param name="filter"></param>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_OG_RELATED_USER_SIGN>> Entities([FromBody] KeywordFilter filter)
        {
            // filter binds from the JSON body and is forwarded unchanged, null included.
            return WitEntities(filter: filter);
        }

        ///<summary>
        /// 不分页数据ation
        /// </summary>
        /// <param name="filter"></param>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_OG_RELATED_USER_SIGN>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Mirrors Entities except that it calls WitOrderEntities.
            return WitOrderEntities(filter: filter);
        }

        ///<summary>
        /// 分页数据ation
        /// </summary>
        /// <param name="pageFilter"></param>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_OG_RELATED_USER_SIGN> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The page request from the body is passed on with no validation here.
            return WitPaged(pageFilter: pageFilter);
        }

        ///<summary>
        /// 分页数据ation
        /// </summary>
        /// <param name="pageFilter"></param>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_OG_RELATED_USER_SIGN> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Mirrors Paged except that it calls WitOrderPaged.
            return WitOrderPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// 删除对象
        /// </summary>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Called as GET .../Delete?id=abc, and whatever id binds to is forwarded unchecked.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新状态
        /// </summary>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_OG_RELATED_USER_SIGN entity)
        {
            // Whatever fields the client posts are forwarded whole.
            return WitUpdate(entity);
        }

        ///<summary>
        /// 批量状态
        /// </summary>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_OG_RELATED_USER_SIGN> entity)
        {
            // ?. turns a null entity into a null argument rather than a NullReferenceException in
            // this action.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The raw ids string is forwarded, and any parsing of it is WitRealBatchDelete's job.
            return WitRealBatchDelete(ids);
        }

        #endregion

        #region 父类没有的Action

        /// <summary>
        /// 根据主键查询单个对象
        /// </summary>
        /// <param name="filter"></param>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_OG_RELATED_USER_SIGN> Get([FromBody] KeywordFilter filter)
        {
            // Returns a single T_OG_RELATED_USER_SIGN for the same filter type that Entities uses.
            return WitEntity(filter: filter);
        }

        #endregion



    }
}
