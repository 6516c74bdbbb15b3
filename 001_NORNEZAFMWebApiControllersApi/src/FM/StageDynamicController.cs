/*
 * Exposes HTTP endpoints under api/FM/StageDynamic for listing, paging, fetching, updating and
 * deleting T_FM_STAGE_DYNAMIC records. Every action is a one-line hand-off to a Wit* helper
 * inherited from AuthorizeApiController, so querying, saving and shaping the response happen in
 * that base class. The controller keeps no state of its own.
 */
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace NORNEZA.FM.WebApi.Controllers.Api.FM
{
    /// <summary>
    /// Action routes are appended to this prefix, so for example the Paged action answers POST
    /// api/FM/StageDynamic/Paged.
    /// </summary>
    [Route("api/FM/StageDynamic")]
    public class StageDynamicController : AuthorizeApiController<T_FM_STAGE_DYNAMIC>
    {
        #region public methods
        //默认的方法
        /// <summary>
        /// 查询数据列表方法
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_STAGE_DYNAMIC>> Entities([FromBody]KeywordFilter filter)
        {
            // Passing null as the first argument means this action adds no condition of its own,
            // so only the posted KeywordFilter shapes the result.
            return WitEntities<T_FM_STAGE_DYNAMIC>(null, filter);
        }

        /// <summary>
        /// Takes the same inputs as Entities but goes through WitOrderEntities, so callers choose
        /// the ordered variant by URL rather than by a flag.
        /// </summary>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_STAGE_DYNAMIC>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities<T_FM_STAGE_DYNAMIC>(null, filter);
        }
        /// <summary>
        /// 查询数据分页记录
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FM_STAGE_DYNAMIC> Paged([FromBody]KeywordPageFilter pageFilter)
        {
            return WitPaged<T_FM_STAGE_DYNAMIC>(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FM_STAGE_DYNAMIC> OrderPaged([FromBody]KeywordPageFilter pageFilter)
        {
            return WitOrderPaged<T_FM_STAGE_DYNAMIC>(null, pageFilter);
        }

        /// <summary>
        /// 删除一条记录
        /// </summary>
        /// <param name="id">记录的ID</param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The id arrives on the query string of a GET request and goes to WitRealDelete, the
            // same helper the unit and sync-task controllers use.
            return WitRealDelete(id);
        }
        /// <summary>
        /// 更新一个实体对象
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody]T_FM_STAGE_DYNAMIC entity)
        {
            return WitUpdate(entity);
        }

       

        /// <summary>
        /// 批量删除记录
        /// </summary>
        /// <param name="ids">id集合</param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return WitRealBatchDelete(ids);
        }

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FM_STAGE_DYNAMIC> Get([FromBody]KeywordFilter filter)
        {
            //实现查询一个实体的逻辑
            return WitEntity<T_FM_STAGE_DYNAMIC>(null, filter);
        }
        #endregion
    }
}
