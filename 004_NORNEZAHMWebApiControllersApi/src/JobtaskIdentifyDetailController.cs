/*
 * Routes requests at api/HM/JobtaskIdentifyDetail to inherited Wit* helpers for
 * T_HM_JOBTASK_IDENTIFY_DETAIL rows. Each action is a one-line pass-through whose return value is
 * the helper's result. List, ordered list, paged, ordered paged, get and update actions are POST
 * with a JSON body. Delete and BatchDelete are GET with query parameters. There is no controller
 * state, so the endpoints are independent of one another.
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
    /// 作业任务危害辨识接口。
    /// </summary>
    [Route("api/HM/JobtaskIdentifyDetail")]
    public class JobtaskIdentifyDetailController : AuthorizeApiController<T_HM_JOBTASK_IDENTIFY_DETAIL>
    {
        #region 获取表HM_JOBTASK_IDENTIFY_DETAIL数据集接口。
        /// <summary>
        /// 获取表HM_JOBTASK_IDENTIFY_DETAIL数据集接口[主要用于下拉框等]。
        /// </summary>
        /// <param name="filter">查询过滤器【可选】。</param>
        /// <returns>返回下拉数据集接口。</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_JOBTASK_IDENTIFY_DETAIL>> Entities([FromBody] KeywordFilter filter)
        {
            // Answers POST api/HM/JobtaskIdentifyDetail/Entities. The first argument is always
            // null here, leaving the body filter as the sole per-request input.
            return WitEntities(null,filter);
        }
        #endregion

        #region 获取表HM_JOBTASK_IDENTIFY_DETAIL有序数据集接口。
        /// <summary>
        /// 获取表HM_JOBTASK_IDENTIFY_DETAIL有序数据集接口[主要用于下拉框、数据字典等]。
        /// </summary>
        /// <param name="filter">查询过滤器【可选】。</param>
        /// <returns>返回下拉数据集接口。</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_JOBTASK_IDENTIFY_DETAIL>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Same null-plus-filter call as Entities, sent to the ordered helper.
            return WitOrderEntities(null,filter);
        }
        #endregion

        #region HM_JOBTASK_IDENTIFY_DETAIL表分页表格查询接口。
        /// <summary>
        /// HM_JOBTASK_IDENTIFY_DETAIL表分页表格查询接口。
        /// </summary>
        /// <param name="pageFilter">分页查询过滤器。</param>
        /// <returns>返回分页表格数据集。</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_JOBTASK_IDENTIFY_DETAIL> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The JSON body binds to KeywordPageFilter and goes unchanged to the helper. The
            // PagedActionResult it returns differs in type from the JsonActionResult of list
            // actions.
            return WitPaged(null,pageFilter);
        }
        #endregion

        #region HM_JOBTASK_IDENTIFY_DETAIL表有序状态分页表格查询接口。
        /// <summary>
        /// HM_JOBTASK_IDENTIFY_DETAIL表有序状态分页表格查询接口。
        /// </summary>
        /// <param name="pageFilter">分页查询过滤器。</param>
        /// <returns>返回分页表格数据集。</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_JOBTASK_IDENTIFY_DETAIL> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Ordered variant of Paged that keeps the same arguments.
            return WitOrderPaged(null,pageFilter);
        }
        #endregion

        #region 删除HM_JOBTASK_IDENTIFY_DETAIL表的数据。
        /// <summary>
        /// 删除HM_JOBTASK_IDENTIFY_DETAIL表的数据[对于缓存处理需要重写该方法]。
        /// </summary>
        /// <param name="id">主键【必填】。</param>
        /// <returns>返回删除是否成功。</returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // id is read from the query string because the route has no {id} placeholder, e.g. GET
            // .../JobtaskIdentifyDetail/Delete?id=abc. A missing id is passed as null.
            return WitRealDelete(id);
        }
        #endregion

        #region 更新HM_JOBTASK_IDENTIFY_DETAIL表的数据。
        /// <summary>
        /// 更新HM_JOBTASK_IDENTIFY_DETAIL表的数据[对于缓存处理需要重写该方法]。
        /// </summary>
        /// <param name="entity">HM_JOBTASK_IDENTIFY_DETAIL数据实体【必填】。</param>
        /// <returns>返回更新是否成功。</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_HM_JOBTASK_IDENTIFY_DETAIL entity)
        {
            // The bound entity is passed through as-is; any validation would have to occur in the
            // helper.
            return WitUpdate(entity);
        }
        #endregion

        #region 批量更新HM_JOBTASK_IDENTIFY_DETAIL表的数据。
        /// <summary>
        /// 批量更新HM_JOBTASK_IDENTIFY_DETAIL表的数据[对于缓存处理需要重写该方法]。
        /// </summary>
        /// <param name="entity">HM_JOBTASK_IDENTIFY_DETAIL批量数据实体【必填】。</param>
        /// <returns>返回批量更新是否成功。</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_JOBTASK_IDENTIFY_DETAIL> entity)
        {
            // A null wrapper becomes a null argument through ?. rather than a
            // NullReferenceException at this line.
            return WitBantchUpdate(entity?.Data);
        }
        #endregion

        #region 批量删除HM_JOBTASK_IDENTIFY_DETAIL表的数据。
        /// <summary>
        /// 批量删除HM_JOBTASK_IDENTIFY_DETAIL表的数据[对于缓存处理需要重写该方法]。
        /// </summary>
        /// <param name="ids">HM_JOBTASK_IDENTIFY_DETAIL对象主键【必填,多个用逗号分隔】。</param>
        /// <returns>返回批量删除是否成功。</returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The ids text from the query is handed over unparsed; list splitting is the helper's
            // concern.
            return WitRealBatchDelete(ids);
        }
        #endregion

        #region 获取HM_JOBTASK_IDENTIFY_DETAIL表的数据。
        /// <summary>
        /// 获取HM_JOBTASK_IDENTIFY_DETAIL表的数据。
        /// </summary>
        /// <param name="filter">查询过滤器【可选】。</param>
        /// <returns>返回HM_JOBTASK_IDENTIFY_DETAIL对象数据。</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_HM_JOBTASK_IDENTIFY_DETAIL> Get([FromBody]KeywordFilter filter)
        {
            // Single-entity read using the same KeywordFilter and null first argument as the list
            // actions.
            return WitEntity(null,filter);
        }
        #endregion
    }
}
