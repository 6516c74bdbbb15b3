/*
 * Exposes standard CRUD endpoints under api/FM/BaseConfig for T_FM_BASE_CONFIG records, with no
 * logic of its own. Each action binds its input and returns the result of the matching inherited
 * AuthorizeApiController helper. The input is a JSON filter, a paging filter, an entity, or a
 * query-string id. Filtering, ordering, paging and persistence are therefore decided by those
 * helpers, and the controller keeps no state between calls.
 */
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;

namespace NORNEZA.FM.WebApi.Controllers.Api.FM
{
    /// <summary>
    /// 控制器类
    /// </summary>
    [Route("api/FM/BaseConfig")]
    public class BaseConfigController : AuthorizeApiController<T_FM_BASE_CONFIG>
    {
        #region 列表查询接口=================================================
        #region 根据过滤条件,返回实体集
        /// <summary>
        /// 根据过滤条件,返回实体集
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_BASE_CONFIG>> Entities([FromBody] KeywordFilter filter)
        {
            // The route resolves to POST api/FM/BaseConfig/Entities. The null first argument is
            // passed the same way in every list and get action of this controller.
            return WitEntities(null, filter);
        }
        #endregion

        #region 按指定排序，返回实体集
        /// <summary>
        /// 按指定排序，返回实体集
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_BASE_CONFIG>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }
        #endregion

        #region 按查询条件,返回实体分页集
        /// <summary>
        /// 按查询条件,返回实体分页集
        /// </summary>
        /// <param name="pageFilter">查询条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FM_BASE_CONFIG> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paged and OrderPaged take a KeywordPageFilter rather than a KeywordFilter, and
            // return a PagedActionResult instead of a JsonActionResult.
            return WitPaged(null, pageFilter);
        }
        #endregion

        #region 按查询条件,返回实体分页集
        /// <summary>
        /// 按查询条件,返回实体分页集
        /// </summary>
        /// <param name="pageFilter">查询条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FM_BASE_CONFIG> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }
        #endregion
        #endregion

        #region 删除========================================================
        #region 根据ID删除实体
        /// <summary>
        /// 根据ID删除实体
        /// </summary>
        /// <param name="id">实体ID</param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Delete and BatchDelete are GET actions, so their arguments come from the query
            // string. For example, api/FM/BaseConfig/BatchDelete?ids=x,y passes "x,y" unchanged to
            // WitRealBatchDelete.
            return WitRealDelete(id);
        }
        #endregion
        #endregion

        #region 更新========================================================
        #region 更新实体
        /// <summary>
        /// 更新实体
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_BASE_CONFIG entity)
        {
            // The whole entity comes from the JSON body and is passed as is. No field is set or
            // checked here before WitUpdate.
            return WitUpdate(entity);
        }
        #endregion
        #endregion

        #region 批量删除 根据ids 多个以逗号隔开
        #region 批量删除 根据ids 多个以逗号隔开
        /// <summary>
        /// 批量删除 根据ids 多个以逗号隔开
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return WitRealBatchDelete(ids);
        }
        #endregion
        #endregion
        #region 实体对象管理

        #region 获取实体对象
        /// <summary>
        /// 获取实体对象
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FM_BASE_CONFIG> Get([FromBody] KeywordFilter filter)
        {
            // Get shares the KeywordFilter input of Entities but returns a single T_FM_BASE_CONFIG
            // through WitEntity.
            return WitEntity(null, filter);
        }
        #endregion
        #endregion
    }
}
