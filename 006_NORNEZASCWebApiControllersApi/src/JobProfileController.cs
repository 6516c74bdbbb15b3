/*
 * Serves HTTP endpoints for T_BI_JOB_PROFILE records, with each action a one-line call to a Wit*
 * method inherited from AuthorizeApiController<T_BI_JOB_PROFILE>. Reads and updates come as POST
 * requests with JSON bodies, and the delete actions as GET requests carrying string ids. No fields
 * are declared, so requests share no state in this class and may come in any order; all real work
 * sits in the base methods.
 */
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.SC.BI;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Linq.Expressions;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    /// <summary>
    /// Each action route is appended to this prefix, giving for example api/BI/JobProfile/Paged.
    /// </summary>
    [Route("api/BI/JobProfile")]
    public class JobProfileController : AuthorizeApiController<T_BI_JOB_PROFILE>
    {
        /// <summary>
        /// 获取列表（过滤器）
        /// </summary>
        /// <param name="filter">数据过滤器</param>
        /// <returns>数据列表</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_BI_JOB_PROFILE>> Entities([FromBody] KeywordFilter filter)
        {
            // null goes in as the first argument and the filter unchanged; the result list comes
            // back as WitEntities builds it.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 获取列表（过滤器）
        /// </summary>
        /// <param name="filter">数据过滤器</param>
        /// <returns>数据列表</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_BI_JOB_PROFILE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Mirrors Entities except for the base method, so any sorting is decided by
            // WitOrderEntities.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 获取分页列表（过滤器）
        /// </summary>
        /// <param name="pageFilter">数据过滤器</param>
        /// <returns>分页数据列表</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_BI_JOB_PROFILE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // No page size or index is computed here; WitPaged receives the page filter as sent.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 获取分页列表（过滤器）
        /// </summary>
        /// <param name="pageFilter">数据过滤器</param>
        /// <returns>分页数据列表</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_BI_JOB_PROFILE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 删除指定编号的数据
        /// </summary>
        /// <param name="id">要删除的数据编号</param>
        /// <returns>返回执行结果</returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // id has no [FromBody], so it comes from the query string or route, as in GET
            // api/BI/JobProfile/Delete?id=7.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 执行实体更新，实体的键值不允许为空
        /// </summary>
        /// <param name="entity">要执行更新的实体数据</param>
        /// <returns>返回执行结果</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_BI_JOB_PROFILE entity)
        {
            // The body is bound to a full entity and forwarded with no key check in this method.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新实体
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_BI_JOB_PROFILE> entity)
        {
            // entity?.Data yields null rather than a NullReferenceException when no body was sent.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        /// <param name="ids">Id</param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The ids string is forwarded as one value; WitRealBatchDelete decides how it is
            // split.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 获取一个实体
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_BI_JOB_PROFILE?> Get([FromBody] KeywordFilter filter)
        {
            // The entity type is marked nullable here, so a response may carry null when nothing
            // matches.
            return WitEntity(null, filter);
        }
    }
}
