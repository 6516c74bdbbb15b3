/*
 * Maps a fixed set of CRUD-style routes for T_HM_EVALUATE_RISK_ENGINEERING_MEASURES onto helper
 * methods inherited through AuthorizeApiController. Every action is one statement that calls a
 * Wit-prefixed method and returns its result, so the request shape and route attributes are the
 * only things defined here. POST actions read a filter, page filter or entity from the body. The
 * two GET deletes read their keys from the query string. No fields are declared, and the actions
 * do not depend on each other.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Linq.Expressions;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    /// <summary>
    /// Each action's Route is appended to this prefix. For example, Update is reached at POST
    /// api/HM/EvaluateRiskEngineeringMeasures/Update.
    /// </summary>
    [Route("api/HM/EvaluateRiskEngineeringMeasures")]
    public class EvaluateRiskEngineeringMeasuresController : AuthorizeApiController<T_HM_EVALUATE_RISK_ENGINEERING_MEASURES>
    {
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="filter">过滤参数</param>
        /// <returns>列表集合</returns>
        [HttpPost]
        [Route("Entities")]
        public new JsonActionResult<IEnumerable<T_HM_EVALUATE_RISK_ENGINEERING_MEASURES>> Entities(
            [FromBody] KeywordFilter filter)
        {
            // The new modifier hides any inherited Entities. The body-bound KeywordFilter goes
            // straight to WitEntities, which decides what a null or empty filter returns.
            return WitEntities(filter: filter);
        }
        /// <summary>
        /// 获取带排序的列表
        /// </summary>
        /// <param name="filter">过滤参数</param>
        /// <returns>列表集合</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public new JsonActionResult<IEnumerable<T_HM_EVALUATE_RISK_ENGINEERING_MEASURES>> OrderEntities(
            [FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(filter: filter);
        }
        /// <summary>
        /// 获取分页列表
        /// </summary>
        /// <param name="pageFilter">过滤参数</param>
        /// <returns>列表集合</returns>
        [Route("Paged")]
        [HttpPost]
        public new PagedActionResult<T_HM_EVALUATE_RISK_ENGINEERING_MEASURES> Paged(
            [FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(pageFilter: pageFilter);
        }
        /// <summary>
        /// 获取带排序的分页列表
        /// </summary>
        /// <param name="pageFilter">过滤参数</param>
        /// <returns>分页集合</returns>
        [Route("OrderPaged")]
        [HttpPost]
        public new PagedActionResult<T_HM_EVALUATE_RISK_ENGINEERING_MEASURES> OrderPaged(
            [FromBody] KeywordPageFilter pageFilter)
        {
            // Same input as Paged, but routed to WitOrderPaged, where any sort order is applied
            // before paging.
            return WitOrderPaged(pageFilter: pageFilter);
        }
        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="id">主键</param>
        /// <returns>删除是否成功</returns>
        [HttpGet]
        [Route("Delete")]
        public new JsonActionResult<bool> Delete(string id)
        {
            return base.WitRealDelete(id);
        }
        /// <summary>
        /// 修改实体
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns>是否修改成功</returns>
        [HttpPost]
        [Route("Update")]
        public new JsonActionResult<bool> Update([FromBody] T_HM_EVALUATE_RISK_ENGINEERING_MEASURES entity)
        {
            // The whole entity comes from the body and is passed as it is. Which record it
            // matches, and whether the helper reports true or false, is decided inside WitUpdate.
            return WitUpdate(entity);
        }
        /// <summary>
        /// 批量修改实体
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns>是否修改成功</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public new JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_EVALUATE_RISK_ENGINEERING_MEASURES> entity)
        {
            // The null-conditional means a missing or null body hands null to WitBantchUpdate
            // rather than raising an exception in this action.
            return WitBantchUpdate(entity?.Data);
        }
        /// <summary>
        /// 批量删除
        /// </summary>
        /// <param name="ids">主键</param>
        /// <returns>删除结果</returns>
        [HttpGet]
        [Route("BatchDelete")]
        public new JsonActionResult<bool> BatchDelete(string ids)
        {
            return WitRealBatchDelete(ids);
        }
        /// <summary>
        /// 根据条件获取一条信息
        /// </summary>
        /// <param name="filter">过滤参数</param>
        /// <returns>欸的对象</returns>
        [Route("Get")]
        [HttpPost]
        public new JsonActionResult<T_HM_EVALUATE_RISK_ENGINEERING_MEASURES> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(filter: filter);
        }
    }
}
