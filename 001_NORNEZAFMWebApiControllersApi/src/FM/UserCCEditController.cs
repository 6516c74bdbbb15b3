/*
 * Serves T_FM_USER_C_C_EDIT records over HTTP under api/FM/UserCCEdit through eight actions, each
 * passing its bound input straight to an inherited Wit method of AuthorizeApiController and
 * returning that result as is. Unlike the user-group relation controller, this class also carries
 * the RootOrg attribute, so whatever that attribute enforces applies to every action here.
 */
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;

namespace NORNEZA.FM.WebApi.Controllers.Api.FM
{
    [Route("api/FM/UserCCEdit")]
    [RootOrg]
    public class UserCCEditController : AuthorizeApiController<T_FM_USER_C_C_EDIT>
    {
        #region 获取数据集合

        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_USER_C_C_EDIT>> Entities([FromBody] KeywordFilter filter)
        {
            // As in every read action here, null goes in as the first argument, so the caller's
            // KeywordFilter is the only input.
            return WitEntities(null, filter);
        }

        #endregion

        #region 获取排序后的数据集合

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_USER_C_C_EDIT>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        #endregion

        #region 获取分页数据集合

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FM_USER_C_C_EDIT> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        #endregion

        #region 获取排序后的分页数据集合

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FM_USER_C_C_EDIT> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        #endregion

        #region 删除

        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return WitDelete(id);
        }

        #endregion

        #region 编辑

        /// <summary>
        /// The whole entity is bound from the JSON body and handed over as one object; WitUpdate
        /// decides which fields are written.
        /// </summary>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_USER_C_C_EDIT entity)
        {
            return WitUpdate(entity);
        }

        #endregion

        #region 批量删除

        /// <summary>
        /// ids arrives as a single query-string value; splitting it into separate ids is left to
        /// WitBatchDelete.
        /// </summary>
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
        public JsonActionResult<T_FM_USER_C_C_EDIT> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }

        #endregion
    }
}
