/*
 * Serves HTTP endpoints under api/HM/HazardTaskIdentifying for T_HM_HAZARD_TASK_IDENTIFYING rows.
 * Every action is one statement that forwards to an inherited Wit* helper of
 * AuthorizeApiController and returns that helper's result untouched. The query, paging, get and
 * update actions take POST with a JSON body. Delete and BatchDelete take GET with plain string
 * parameters. The class declares no fields, so the actions share no state here and need no call
 * order.
 */
using NORNEZA.Infrastructure.Core;

using NORNEZA.MS.Domain.Entities.HM;

using NORNEZA.Utility;

using NORNEZA.BaseData.Domain.ApiModel.PF;

using Microsoft.AspNetCore.Mvc;

using System.Collections.Generic;




namespace NORNEZA.HM.WebApi.Controllers.Api
{
    /// <summary>
    /// 作业前危害辨识-任务辨识接口。
    /// </summary>
    [Route("api/HM/HazardTaskIdentifying")]
    public class HazardTaskIdentifyingController : AuthorizeApiController<T_HM_HAZARD_TASK_IDENTIFYING>
    {
        #region 获取表HM_HAZARD_TASK_IDENTIFYING数据集接口。
        /// <summary>
        /// 获取表HM_HAZARD_TASK_IDENTIFYING数据集接口[主要用于下拉框等]。
        /// </summary>
        /// <param name="filter">查询过滤器【可选】。</param>
        /// <returns>返回下拉数据集接口。</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_HAZARD_TASK_IDENTIFYING>> Entities([FromBody] KeywordFilter filter)
        {
            // The class and action routes join, so this answers POST
            // api/HM/HazardTaskIdentifying/Entities. The first helper argument is fixed at null,
            // and only the body filter varies per request.
            return WitEntities(null,filter);
        }
        #endregion

        #region 获取表HM_HAZARD_TASK_IDENTIFYING有序数据集接口。
        /// <summary>
        /// 获取表HM_HAZARD_TASK_IDENTIFYING有序数据集接口[主要用于下拉框、数据字典等]。
        /// </summary>
        /// <param name="filter">查询过滤器【可选】。</param>
        /// <returns>返回下拉数据集接口。</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_HAZARD_TASK_IDENTIFYING>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Same arguments as Entities, but sent through the ordered helper; the two actions
            // differ only in which inherited method runs.
            return WitOrderEntities(null,filter);
        }
        #endregion

        #region HM_HAZARD_TASK_IDENTIFYING表分页表格查询接口。
        /// <summary>
        /// HM_HAZARD_TASK_IDENTIFYING表分页表格查询接口。
        /// </summary>
        /// <param name="pageFilter">分页查询过滤器。</param>
        /// <returns>返回分页表格数据集。</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_HAZARD_TASK_IDENTIFYING> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The page filter comes from the JSON body. The reply is a PagedActionResult rather
            // than a JsonActionResult, so clients read a different envelope than for Entities.
            return WitPaged(null,pageFilter);
        }
        #endregion

        #region HM_HAZARD_TASK_IDENTIFYING表有序状态分页表格查询接口。
        /// <summary>
        /// HM_HAZARD_TASK_IDENTIFYING表有序状态分页表格查询接口。
        /// </summary>
        /// <param name="pageFilter">分页查询过滤器。</param>
        /// <returns>返回分页表格数据集。</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_HAZARD_TASK_IDENTIFYING> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Ordered counterpart of Paged, again passing null first; any ordering is decided
            // inside the helper.
            return WitOrderPaged(null,pageFilter);
        }
        #endregion

        #region 删除HM_HAZARD_TASK_IDENTIFYING表的数据。
        /// <summary>
        /// 删除HM_HAZARD_TASK_IDENTIFYING表的数据[对于缓存处理需要重写该方法]。
        /// </summary>
        /// <param name="id">主键【必填】。</param>
        /// <returns>返回删除是否成功。</returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The route template has no {id} segment and id has no binding attribute, so ASP.NET
            // Core reads it from the query string, as in GET .../Delete?id=abc. A missing id
            // arrives as null and is passed on unchecked.
            return WitRealDelete(id);
        }
        #endregion

        #region 更新HM_HAZARD_TASK_IDENTIFYING表的数据。
        /// <summary>
        /// 更新HM_HAZARD_TASK_IDENTIFYING表的数据[对于缓存处理需要重写该方法]。
        /// </summary>
        /// <param name="entity">HM_HAZARD_TASK_IDENTIFYING数据实体【必填】。</param>
        /// <returns>返回更新是否成功。</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_HM_HAZARD_TASK_IDENTIFYING entity)
        {
            // The body-bound entity goes straight to the helper with no validation in this action.
            return WitUpdate(entity);
        }
        #endregion

        #region 批量更新HM_HAZARD_TASK_IDENTIFYING表的数据。
        /// <summary>
        /// 批量更新HM_HAZARD_TASK_IDENTIFYING表的数据[对于缓存处理需要重写该方法]。
        /// </summary>
        /// <param name="entity">HM_HAZARD_TASK_IDENTIFYING批量数据实体【必填】。</param>
        /// <returns>返回批量更新是否成功。</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_HAZARD_TASK_IDENTIFYING> entity)
        {
            // If the bound wrapper is null, ?. passes null instead of throwing a
            // NullReferenceException here, which leaves an absent batch for the helper to handle.
            return WitBantchUpdate(entity?.Data);
        }
        #endregion

        #region 批量删除HM_HAZARD_TASK_IDENTIFYING表的数据。
        /// <summary>
        /// 批量删除HM_HAZARD_TASK_IDENTIFYING表的数据[对于缓存处理需要重写该方法]。
        /// </summary>
        /// <param name="ids">HM_HAZARD_TASK_IDENTIFYING对象主键【必填,多个用逗号分隔】。</param>
        /// <returns>返回批量删除是否成功。</returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The ids string is forwarded exactly as received; any splitting of the
            // comma-separated list happens in the helper.
            return WitRealBatchDelete(ids);
        }
        #endregion

        #region 获取HM_HAZARD_TASK_IDENTIFYING表的数据。
        /// <summary>
        /// 获取HM_HAZARD_TASK_IDENTIFYING表的数据。
        /// </summary>
        /// <param name="filter">查询过滤器【可选】。</param>
        /// <returns>返回HM_HAZARD_TASK_IDENTIFYING对象数据。</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_HM_HAZARD_TASK_IDENTIFYING> Get([FromBody]KeywordFilter filter)
        {
            // Uses the single-entity helper with the same null-plus-filter arguments as Entities,
            // so one filter shape serves both list and single lookups.
            return WitEntity(null,filter);
        }
        #endregion
    }
}
