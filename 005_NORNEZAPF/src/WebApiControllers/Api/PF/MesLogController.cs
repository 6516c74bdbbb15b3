/*
 * Exposes list, paged, single-row, update and delete endpoints for the log entity T_PF_ECM_LOG
 * under api/PF/MesLog. Each action is a one-line hand-off to a helper from the
 * AuthorizeApiController base class, with null passed ahead of the filter on the read calls. No
 * tree walk is done here. Deletes go through WitRealDelete and WitRealBatchDelete, which receive
 * the raw id text.
 */
using NORNEZA.BaseData.Domain.Entities.Platform;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;

namespace NORNEZA.PF.WebApiControllers.Api.PF
{
    /// <summary>
    /// 审计日志记录
    /// </summary>
    [Route("api/PF/MesLog")]
    public class MesLogController : AuthorizeApiController<T_PF_ECM_LOG>
    {
        #region 查询接口

        /// <summary>
        /// 获取实体集合
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_PF_ECM_LOG>> Entities([FromBody]KeywordFilter filter)
        {
            // The client's filter is forwarded unchanged, with no extra rule added.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 获取实体集合（排序）
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_PF_ECM_LOG>> OrderEntities([FromBody]KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 获取分页集合
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_PF_ECM_LOG> Paged([FromBody]KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 获取分页集合（排序）
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_PF_ECM_LOG> OrderPaged([FromBody]KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The id string is passed on as received; no parsing or empty check happens in this
            // controller.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新实体
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody]T_PF_ECM_LOG entity)
        {
            // Updates go through WitUpdate with no field overwritten first, unlike the menu
            // endpoints, which set flags before saving.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量删除实体
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The comma-separated ids are handed on as one string, without being split here.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 获取实体对象
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_PF_ECM_LOG> Get([FromBody]KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }
        #endregion
    }
}
