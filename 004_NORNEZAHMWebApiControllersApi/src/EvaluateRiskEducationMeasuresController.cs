/*
 * Routes list, paged, single-item, update and delete requests for
 * T_HM_EVALUATE_RISK_EDUCATION_MEASURES to helpers inherited through AuthorizeApiController. Each
 * action does nothing but call one Wit-prefixed method with its bound argument and return that
 * method's result. Reads and the two updates bind their argument from the request body. Both
 * deletes are GETs that read the key or keys from the query string. Filtering, paging, ordering
 * and persistence all happen inside the helpers, and this class declares no fields.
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
    /// Combined with each action's Route, this gives URLs such as POST
    /// api/HM/EvaluateRiskEducationMeasures/OrderPaged and GET
    /// api/HM/EvaluateRiskEducationMeasures/BatchDelete?ids=....
    /// </summary>
    [Route("api/HM/EvaluateRiskEducationMeasures")]
    public class EvaluateRiskEducationMeasuresController : AuthorizeApiController<T_HM_EVALUATE_RISK_EDUCATION_MEASURES>
    {
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="filter">过滤参数</param>
        /// <returns>列表集合</returns>
        [HttpPost]
        [Route("Entities")]
        public new JsonActionResult<IEnumerable<T_HM_EVALUATE_RISK_EDUCATION_MEASURES>> Entities(
            [FromBody] KeywordFilter filter)
        {
            return WitEntities(filter: filter);
        }
        /// <summary>
        /// 获取带排序的列表
        /// </summary>
        /// <param name="filter">过滤参数</param>
        /// <returns>列表集合</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public new JsonActionResult<IEnumerable<T_HM_EVALUATE_RISK_EDUCATION_MEASURES>> OrderEntities(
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
        public new PagedActionResult<T_HM_EVALUATE_RISK_EDUCATION_MEASURES> Paged(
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
        public new PagedActionResult<T_HM_EVALUATE_RISK_EDUCATION_MEASURES> OrderPaged(
            [FromBody] KeywordPageFilter pageFilter)
        {
            // Returns a PagedActionResult rather than a JsonActionResult. It shares the
            // KeywordPageFilter input with Paged and differs only by calling WitOrderPaged.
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
            // The explicit base qualifier makes no difference here, because the class defines no
            // WitRealDelete of its own. The id comes from the query string, so a request without
            // it binds null.
            return base.WitRealDelete(id);
        }
        /// <summary>
        /// 修改实体
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns>是否修改成功</returns>
        [HttpPost]
        [Route("Update")]
        public new JsonActionResult<bool> Update([FromBody] T_HM_EVALUATE_RISK_EDUCATION_MEASURES entity)
        {
            return WitUpdate(entity);
        }
        /// <summary>
        /// 批量修改实体
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns>是否修改成功</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public new JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_EVALUATE_RISK_EDUCATION_MEASURES> entity)
        {
            // The body wraps the entities in a BatchUpdateModel. Only its Data is handed on, and
            // the null-conditional turns a missing body into a null argument instead of an
            // exception at this line.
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
        public new JsonActionResult<T_HM_EVALUATE_RISK_EDUCATION_MEASURES> Get([FromBody] KeywordFilter filter)
        {
            // The new modifier hides any inherited Get. The single matching record and its
            // not-found handling come from WitEntity.
            return WitEntity(filter: filter);
        }
    }
}
