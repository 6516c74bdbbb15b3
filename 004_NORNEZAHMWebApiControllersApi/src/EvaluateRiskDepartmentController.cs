/*
 * Serves HTTP endpoints that list, page, fetch one, update and delete
 * T_HM_EVALUATE_RISK_DEPARTMENT records, and adds no logic of its own. Each of the nine actions is
 * a one-line call to a Wit-prefixed helper inherited through AuthorizeApiController, and returns
 * that helper's result unchanged. Reads and updates take their input from the request body as a
 * filter, page filter or entity. Delete and BatchDelete are GET requests whose keys come from the
 * query string. The class declares no fields, so any shared state lives in the base.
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
    /// The class route is joined to each action's Route, so Entities answers POST
    /// api/HM/EvaluateRiskDepartment/Entities and Delete answers GET
    /// api/HM/EvaluateRiskDepartment/Delete?id=...; changing either part changes the URL that
    /// clients must call.
    /// </summary>
    [Route("api/HM/EvaluateRiskDepartment")]
    public class EvaluateRiskDepartmentController : AuthorizeApiController<T_HM_EVALUATE_RISK_DEPARTMENT>
    {
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="filter">过滤参数</param>
        /// <returns>列表集合</returns>
        [HttpPost]
        [Route("Entities")]
        public new JsonActionResult<IEnumerable<T_HM_EVALUATE_RISK_DEPARTMENT>> Entities(
            [FromBody] KeywordFilter filter)
        {
            // The new modifier hides any inherited member named Entities. The filter is passed on
            // exactly as it was bound from the body, so what happens on a null or empty filter is
            // decided by WitEntities.
            return WitEntities(filter: filter);
        }
        /// <summary>
        /// 获取带排序的列表
        /// </summary>
        /// <param name="filter">过滤参数</param>
        /// <returns>列表集合</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public new JsonActionResult<IEnumerable<T_HM_EVALUATE_RISK_DEPARTMENT>> OrderEntities(
            [FromBody] KeywordFilter filter)
        {
            // Takes the same input as Entities and differs only in the helper it calls,
            // WitOrderEntities, which is where any ordering is applied.
            return WitOrderEntities(filter: filter);
        }
        /// <summary>
        /// 获取分页列表
        /// </summary>
        /// <param name="pageFilter">过滤参数</param>
        /// <returns>列表集合</returns>
        [Route("Paged")]
        [HttpPost]
        public new PagedActionResult<T_HM_EVALUATE_RISK_DEPARTMENT> Paged(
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
        public new PagedActionResult<T_HM_EVALUATE_RISK_DEPARTMENT> OrderPaged(
            [FromBody] KeywordPageFilter pageFilter)
        {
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
        public new JsonActionResult<bool> Update([FromBody] T_HM_EVALUATE_RISK_DEPARTMENT entity)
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
        public new JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_EVALUATE_RISK_DEPARTMENT> entity)
        {
            // entity?.Data passes null on to the helper instead of throwing here when the body
            // binds to no object.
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
            // ids arrives as one query-string value, and WitRealBatchDelete decides how it is
            // split into keys.
            return WitRealBatchDelete(ids);
        }
        /// <summary>
        /// 根据条件获取一条信息
        /// </summary>
        /// <param name="filter">过滤参数</param>
        /// <returns>欸的对象</returns>
        [Route("Get")]
        [HttpPost]
        public new JsonActionResult<T_HM_EVALUATE_RISK_DEPARTMENT> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(filter: filter);
        }
    }
}
