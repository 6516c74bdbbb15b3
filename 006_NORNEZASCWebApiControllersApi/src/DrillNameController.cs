/*
 * Exposes T_CM_DRILL_NAME records through routes under api/CM/DrillName, with every action
 * delegating in one line to a Wit method inherited from AuthorizeApiController. Reads are POSTs
 * with a JSON KeywordFilter or KeywordPageFilter body and a null first argument. Changes are POSTs
 * carrying JSON entities. Removals are GETs with ids in the query string. No fields are declared
 * here, so nothing is held between requests by this class itself.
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
    /// 钻机名称表
    /// </summary>
    [Route("api/CM/DrillName")]
    public class DrillNameController : AuthorizeApiController<T_CM_DRILL_NAME>
    {
        #region 公共接口

        /// <summary>
        /// 数据列表（搜索，不分页,不排序）
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_CM_DRILL_NAME>> Entities([FromBody] KeywordFilter filter)
        {
            // Reached as POST api/CM/DrillName/Entities. The filter comes from the request body
            // and goes to WitEntities with null before it.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 数据列表（搜索，不分页,排序）
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_CM_DRILL_NAME>> OrderEntities([FromBody]KeywordFilter filter)
        {
            // Same body and same null argument as Entities; only the inherited method that handles
            // the call differs.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 数据列表（搜索+分页,不排序）
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_CM_DRILL_NAME> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The page settings travel inside KeywordPageFilter. The explicit base. call keeps
            // targeting the inherited method even if a same-named member is added to this
            // controller.
            return base.WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 数据列表（搜索+分页,排序）
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_CM_DRILL_NAME> OrderPaged([FromBody]KeywordPageFilter pageFilter)
        {
            // Ordered variant of Paged, which accepts the identical KeywordPageFilter body.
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
            // The id binds from the query string because the action is a GET with a simple
            // parameter, for example Delete?id=7.
            return base.WitRealDelete(id);
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody]T_CM_DRILL_NAME entity)
        {
            // JSON body deserialised into a full T_CM_DRILL_NAME, and the bool from WitUpdate is
            // passed back as the response value.
            return base.WitUpdate(entity);
        }

        /// <summary>
        /// 批量修改
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_CM_DRILL_NAME> entity)
        {
            // entity?.Data lets an absent body reach the base method as null instead of failing
            // with a null dereference in this action. The BatchUpdateModel wrapper itself is not
            // passed on.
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
            // All ids share one query value separated by commas, e.g. ids=x,y. The string goes to
            // WitRealBatchDelete exactly as bound.
            return base.WitRealBatchDelete(ids);
        }

        /// <summary>
        ///  数据
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_CM_DRILL_NAME> Get([FromBody] KeywordFilter filter)
        {
            // Single-record lookup driven by the same KeywordFilter body used for Entities.
            return WitEntity(null, filter);
        }
        #endregion
    }
}
