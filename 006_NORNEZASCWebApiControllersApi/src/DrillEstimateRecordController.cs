/*
 * Maps HTTP endpoints under api/CM/DrillEstimateRecord onto inherited Wit methods of
 * AuthorizeApiController for T_CM_DRILL_ESTIMATE_RECORD, and each action only forwards its bound
 * input in a single call. Query actions take a JSON filter in a POST body and pass null as the
 * first argument. Updates take JSON entities, and both deletes are GET requests whose ids come
 * from the query string. The class declares no fields of its own, so any state, checks or data
 * access live in the base class.
 */
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.CM;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq.Expressions;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    /// <summary>
    /// 钻孔估算记录表
    /// </summary>
    [Route("api/CM/DrillEstimateRecord")]
    public class DrillEstimateRecordController : AuthorizeApiController<T_CM_DRILL_ESTIMATE_RECORD>
    {
        #region 公共接口

        /// <summary>
        /// 数据列表（搜索，不分页,不排序）
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_CM_DRILL_ESTIMATE_RECORD>> Entities([FromBody] KeywordFilter filter)
        {
            // The class and action route attributes combine, so this answers POST
            // api/CM/DrillEstimateRecord/Entities. The KeywordFilter is bound from the JSON body,
            // and OrderEntities and Get accept the same shape.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 数据列表（搜索，不分页,排序）
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_CM_DRILL_ESTIMATE_RECORD>> OrderEntities([FromBody]KeywordFilter filter)
        {
            // Takes exactly the same input as Entities and differs only in the base method it
            // calls, so a client switches between them by route alone.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 数据列表（搜索+分页,不排序）
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_CM_DRILL_ESTIMATE_RECORD> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paging input arrives as a KeywordPageFilter rather than a KeywordFilter. The base.
            // prefix binds the call to the inherited method even if this class later declares a
            // member with the same name.
            return base.WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 数据列表（搜索+分页,排序）
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_CM_DRILL_ESTIMATE_RECORD> OrderPaged([FromBody]KeywordPageFilter pageFilter)
        {
            // Ordered counterpart of Paged, with the same KeywordPageFilter body and the same null
            // first argument.
            return base.WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 物理删除
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // As a GET with a plain string parameter, the id is read from the query string, so
            // Delete?id=42 passes "42" straight through.
            return base.WitRealDelete(id);
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody]T_CM_DRILL_ESTIMATE_RECORD entity)
        {
            // The whole entity is bound from the JSON body, and the bool that WitUpdate produces
            // is returned unchanged.
            return base.WitUpdate(entity);
        }

        /// <summary>
        /// 批量修改
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_CM_DRILL_ESTIMATE_RECORD> entity)
        {
            // Because of the null-conditional access, a missing or unbindable body hands null on
            // rather than throwing here. Only the Data collection of the wrapper reaches the base
            // method.
            return base.WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 将ID以逗号隔开的批量删除
        /// </summary>
        /// <param name="ids">ID以逗号隔开</param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The comma-separated ids arrive as one query-string value, for example
            // BatchDelete?ids=a,b,c, and are forwarded as received without being split here.
            return base.WitRealBatchDelete(ids);
        }

        /// <summary>
        ///  数据
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_CM_DRILL_ESTIMATE_RECORD> Get([FromBody] KeywordFilter filter)
        {
            // Returns one entity for a KeywordFilter body, passing the same null first argument as
            // the list queries.
            return WitEntity(null, filter);
        }
        #endregion
    }
}
