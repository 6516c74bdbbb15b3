/*
 * Exposes the user-to-user-group relation records over HTTP under api/FM/UserBelongUserGroup. Each
 * action has no logic of its own: it binds its input and hands it straight to the matching Wit
 * method inherited from AuthorizeApiController, returning that result unchanged.
 */
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.ComponentModel;

namespace NORNEZA.FM.WebApi.Controllers.Api.FM
{
    /// <summary>
    /// 用户隶属用户组关系表
    /// </summary>
    [Description("用户隶属用户组关系表")]
    [Route("api/FM/UserBelongUserGroup")]
    public class UserBelongUserGroupController : AuthorizeApiController<T_FM_USER_BELONG_USER_GROUP>
    {
        #region 获取数据集合

        /// <summary>
        /// Takes the keyword filter from the JSON body, so clients must POST even though this only
        /// reads records.
        /// </summary>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_USER_BELONG_USER_GROUP>> Entities([FromBody] KeywordFilter filter)
        {
            // Null is passed as the first argument here and in every other read action, leaving
            // the caller's filter as the only input.
            return WitEntities(null, filter);
        }

        #endregion

        #region 获取排序后的数据集合

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_USER_BELONG_USER_GROUP>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        #endregion

        #region 获取分页数据集合

        /// <summary>
        /// Paged and OrderPaged bind a KeywordPageFilter and return a PagedActionResult; otherwise
        /// they mirror Entities and OrderEntities.
        /// </summary>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FM_USER_BELONG_USER_GROUP> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        #endregion

        #region 获取排序后的分页数据集合

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FM_USER_BELONG_USER_GROUP> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        #endregion

        #region 删除

        /// <summary>
        /// Delete and BatchDelete are GET requests, so id and ids are read from the query string
        /// rather than the body.
        /// </summary>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return WitDelete(id);
        }

        #endregion

        #region 编辑

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_USER_BELONG_USER_GROUP entity)
        {
            return WitUpdate(entity);
        }

        #endregion

        #region 批量删除

        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return WitBatchDelete(ids);
        }

        #endregion

        #region 获取详情

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FM_USER_BELONG_USER_GROUP> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }

        #endregion
    }
}
