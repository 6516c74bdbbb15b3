/*
 * Serves department records of type T_SC_DEPARTMENT over HTTP. The type is taken from the
 * NORNEZA.MS.Domain.Entities.SC.SC namespace imported below, so changing that using changes which
 * entity every action binds. All nine actions are one-line forwards to helpers on
 * AuthorizeApiController<T_SC_DEPARTMENT>, and the result each helper returns goes back to the
 * caller unchanged. Body-bound filters arrive by POST, while both delete actions read plain
 * strings from the query string by GET.
 */
using Microsoft.AspNetCore.Mvc;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using NORNEZA.MS.Domain.Entities.SC.SC;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    /// <summary>
    /// Action routes append to this prefix; for example, OrderPaged is reached at POST
    /// api/SC/Department/OrderPaged.
    /// </summary>
    [Route("api/SC/Department")]
    public class DepartmentController : AuthorizeApiController<T_SC_DEPARTMENT>
    {
        /// <summary>
        /// 实体对象集合
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_SC_DEPARTMENT>> Entities([FromBody] KeywordFilter filter)
        {
            return this.WitEntities(null, filter);
        }

        /// <summary>
        /// 实体对象集合
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_SC_DEPARTMENT>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Like Entities, this passes null first and forwards the filter untouched; any
            // ordering is applied inside WitOrderEntities, not here.
            return this.WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 分页查询实体对象
        /// </summary>
        /// <param name="pageFilter">分页条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_SC_DEPARTMENT> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return this.WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 分页查询实体对象
        /// </summary>
        /// <param name="pageFilter">分页条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_SC_DEPARTMENT> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return this.WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 彻底删除实体对象
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return this.WitRealDelete(id);
        }

        /// <summary>
        /// 保存实体对象
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_SC_DEPARTMENT entity)
        {
            // The whole T_SC_DEPARTMENT is deserialized from the JSON body and handed over
            // unchanged; what gets written is decided by WitUpdate.
            return this.WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新实体
        /// 其他字段默认值
        /// ID -new 其他字段赋默认值
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_SC_DEPARTMENT> entity)
        {
            // Only the Data property of the BatchUpdateModel wrapper is forwarded, and ?. turns a
            // null body into a null argument rather than an exception.
            return this.WitBantchUpdate(entity?.Data);
        }
        /// <summary>
        /// 批量删除
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The ids value arrives as one query-string value, as in BatchDelete?ids=..., and is
            // forwarded as a single string without being split here.
            return this.WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 
        /// 部门表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_SC_DEPARTMENT> Get([FromBody] KeywordFilter filter)
        {
            return this.WitEntity(null, filter);
        }


    }
}
