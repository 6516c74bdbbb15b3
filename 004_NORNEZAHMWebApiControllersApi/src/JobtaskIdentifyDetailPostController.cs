/*
 * Maps api/HM/JobtaskIdentifyDetailPost endpoints onto inherited Wit* helpers for
 * T_HM_JOBTASK_IDENTIFY_DETAIL_POST rows. Every action returns its helper's result directly
 * without extra logic. POST actions read a JSON body for queries, paging, single gets and updates.
 * GET actions read query parameters for deletes. Because nothing is stored in the controller,
 * requests do not depend on each other or on call order.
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
    /// 作业任务危害辨识关系表接口。
    /// </summary>
    [Route("api/HM/JobtaskIdentifyDetailPost")]
    public class JobtaskIdentifyDetailPostController : AuthorizeApiController<T_HM_JOBTASK_IDENTIFY_DETAIL_POST>
    {
        #region 获取表HM_JOBTASK_IDENTIFY_DETAIL_POST数据集接口。
        /// <summary>
        /// 获取表HM_JOBTASK_IDENTIFY_DETAIL_POST数据集接口[主要用于下拉框等]。
        /// </summary>
        /// <param name="filter">查询过滤器【可选】。</param>
        /// <returns>返回下拉数据集接口。</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_JOBTASK_IDENTIFY_DETAIL_POST>> Entities([FromBody] KeywordFilter filter)
        {
            // Reached at POST api/HM/JobtaskIdentifyDetailPost/Entities. The helper always gets
            // null first and the caller's filter second.
            return WitEntities(null,filter);
        }
        #endregion

        #region 获取表HM_JOBTASK_IDENTIFY_DETAIL_POST有序数据集接口。
        /// <summary>
        /// 获取表HM_JOBTASK_IDENTIFY_DETAIL_POST有序数据集接口[主要用于下拉框、数据字典等]。
        /// </summary>
        /// <param name="filter">查询过滤器【可选】。</param>
        /// <returns>返回下拉数据集接口。</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_JOBTASK_IDENTIFY_DETAIL_POST>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Calls the ordered helper with the same two arguments as Entities; only the helper
            // differs.
            return WitOrderEntities(null,filter);
        }
        #endregion

        #region HM_JOBTASK_IDENTIFY_DETAIL_POST表分页表格查询接口。
        /// <summary>
        /// HM_JOBTASK_IDENTIFY_DETAIL_POST表分页表格查询接口。
        /// </summary>
        /// <param name="pageFilter">分页查询过滤器。</param>
        /// <returns>返回分页表格数据集。</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_JOBTASK_IDENTIFY_DETAIL_POST> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Binds the paging filter from the body and returns a PagedActionResult. This action
            // computes no offsets itself; paging is left entirely to the helper.
            return WitPaged(null,pageFilter);
        }
        #endregion

        #region HM_JOBTASK_IDENTIFY_DETAIL_POST表有序状态分页表格查询接口。
        /// <summary>
        /// HM_JOBTASK_IDENTIFY_DETAIL_POST表有序状态分页表格查询接口。
        /// </summary>
        /// <param name="pageFilter">分页查询过滤器。</param>
        /// <returns>返回分页表格数据集。</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_JOBTASK_IDENTIFY_DETAIL_POST> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Ordered paging variant; the argument order is the same null first, filter second.
            return WitOrderPaged(null,pageFilter);
        }
        #endregion

        #region 删除HM_JOBTASK_IDENTIFY_DETAIL_POST表的数据。
        /// <summary>
        /// 删除HM_JOBTASK_IDENTIFY_DETAIL_POST表的数据[对于缓存处理需要重写该方法]。
        /// </summary>
        /// <param name="id">主键【必填】。</param>
        /// <returns>返回删除是否成功。</returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // id has no route placeholder or attribute, so it is bound from the query, for example
            // GET api/HM/JobtaskIdentifyDetailPost/Delete?id=abc. No null or empty check is made
            // before forwarding.
            return WitRealDelete(id);
        }
        #endregion

        #region 更新HM_JOBTASK_IDENTIFY_DETAIL_POST表的数据。
        /// <summary>
        /// 更新HM_JOBTASK_IDENTIFY_DETAIL_POST表的数据[对于缓存处理需要重写该方法]。
        /// </summary>
        /// <param name="entity">HM_JOBTASK_IDENTIFY_DETAIL_POST数据实体【必填】。</param>
        /// <returns>返回更新是否成功。</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_HM_JOBTASK_IDENTIFY_DETAIL_POST entity)
        {
            // Passes the body-bound entity directly, adding no checks in this action.
            return WitUpdate(entity);
        }
        #endregion

        #region 批量更新HM_JOBTASK_IDENTIFY_DETAIL_POST表的数据。
        /// <summary>
        /// 批量更新HM_JOBTASK_IDENTIFY_DETAIL_POST表的数据[对于缓存处理需要重写该方法]。
        /// </summary>
        /// <param name="entity">HM_JOBTASK_IDENTIFY_DETAIL_POST批量数据实体【必填】。</param>
        /// <returns>返回批量更新是否成功。</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_JOBTASK_IDENTIFY_DETAIL_POST> entity)
        {
            // ?. turns a null wrapper into a null Data argument, so this line does not throw when
            // the bound model is missing.
            return WitBantchUpdate(entity?.Data);
        }
        #endregion

        #region 批量删除HM_JOBTASK_IDENTIFY_DETAIL_POST表的数据。
        /// <summary>
        /// 批量删除HM_JOBTASK_IDENTIFY_DETAIL_POST表的数据[对于缓存处理需要重写该方法]。
        /// </summary>
        /// <param name="ids">HM_JOBTASK_IDENTIFY_DETAIL_POST对象主键【必填,多个用逗号分隔】。</param>
        /// <returns>返回批量删除是否成功。</returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // Forwards the raw query string of ids; this action does not split the comma-separated
            // keys.
            return WitRealBatchDelete(ids);
        }
        #endregion

        #region 获取HM_JOBTASK_IDENTIFY_DETAIL_POST表的数据。
        /// <summary>
        /// 获取HM_JOBTASK_IDENTIFY_DETAIL_POST表的数据。
        /// </summary>
        /// <param name="filter">查询过滤器【可选】。</param>
        /// <returns>返回HM_JOBTASK_IDENTIFY_DETAIL_POST对象数据。</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_HM_JOBTASK_IDENTIFY_DETAIL_POST> Get([FromBody]KeywordFilter filter)
        {
            // Single-record lookup that reuses the same filter type and null first argument as
            // Entities.
            return WitEntity(null,filter);
        }
        #endregion
    }
}
