/*
 * Exposes T_HM_IDENTIFYING records at api/HM/Identifying through thin actions that each make one
 * call to an inherited Wit* helper and return its result unchanged. Reads, paging and updates are
 * POST actions bound from the JSON body. Single and batch deletes are GET actions bound from the
 * query string. No fields are declared here, so nothing is shared between requests at this level.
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
    /// 作业前危害辨识临时表接口。
    /// </summary>
    [Route("api/HM/Identifying")]
    public class IdentifyingController : AuthorizeApiController<T_HM_IDENTIFYING>
    {
        #region 获取表HM_IDENTIFYING数据集接口。
        /// <summary>
        /// 获取表HM_IDENTIFYING数据集接口[主要用于下拉框等]。
        /// </summary>
        /// <param name="filter">查询过滤器【可选】。</param>
        /// <returns>返回下拉数据集接口。</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_IDENTIFYING>> Entities([FromBody] KeywordFilter filter)
        {
            // Resolves to POST api/HM/Identifying/Entities. The null first argument is the same on
            // every call, so the request body filter is the only input the caller controls.
            return WitEntities(null,filter);
        }
        #endregion

        #region 获取表HM_IDENTIFYING有序数据集接口。
        /// <summary>
        /// 获取表HM_IDENTIFYING有序数据集接口[主要用于下拉框、数据字典等]。
        /// </summary>
        /// <param name="filter">查询过滤器【可选】。</param>
        /// <returns>返回下拉数据集接口。</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_IDENTIFYING>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Differs from Entities only in calling the ordered helper; both actions pass
            // identical arguments.
            return WitOrderEntities(null,filter);
        }
        #endregion

        #region HM_IDENTIFYING表分页表格查询接口。
        /// <summary>
        /// HM_IDENTIFYING表分页表格查询接口。
        /// </summary>
        /// <param name="pageFilter">分页查询过滤器。</param>
        /// <returns>返回分页表格数据集。</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_IDENTIFYING> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Returns a PagedActionResult built by the helper from the body's KeywordPageFilter;
            // no paging arithmetic happens in this action.
            return WitPaged(null,pageFilter);
        }
        #endregion

        #region HM_IDENTIFYING表有序状态分页表格查询接口。
        /// <summary>
        /// HM_IDENTIFYING表有序状态分页表格查询接口。
        /// </summary>
        /// <param name="pageFilter">分页查询过滤器。</param>
        /// <returns>返回分页表格数据集。</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_IDENTIFYING> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Ordered paging variant, with the same null-then-filter argument order as Paged.
            return WitOrderPaged(null,pageFilter);
        }
        #endregion

        #region 删除HM_IDENTIFYING表的数据。
        /// <summary>
        /// 删除HM_IDENTIFYING表的数据[对于缓存处理需要重写该方法]。
        /// </summary>
        /// <param name="id">主键【必填】。</param>
        /// <returns>返回删除是否成功。</returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // id is bound from the query, e.g. GET api/HM/Identifying/Delete?id=abc. An empty or
            // missing value is not checked before the call.
            return WitRealDelete(id);
        }
        #endregion

        #region 更新HM_IDENTIFYING表的数据。
        /// <summary>
        /// 更新HM_IDENTIFYING表的数据[对于缓存处理需要重写该方法]。
        /// </summary>
        /// <param name="entity">HM_IDENTIFYING数据实体【必填】。</param>
        /// <returns>返回更新是否成功。</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_HM_IDENTIFYING entity)
        {
            // The entity is handed over as bound from the body; this action adds no checks of its
            // own.
            return WitUpdate(entity);
        }
        #endregion

        #region 批量更新HM_IDENTIFYING表的数据。
        /// <summary>
        /// 批量更新HM_IDENTIFYING表的数据[对于缓存处理需要重写该方法]。
        /// </summary>
        /// <param name="entity">HM_IDENTIFYING批量数据实体【必填】。</param>
        /// <returns>返回批量更新是否成功。</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_IDENTIFYING> entity)
        {
            // The null-conditional access keeps a null wrapper from throwing at this line and
            // passes null Data to the helper instead.
            return WitBantchUpdate(entity?.Data);
        }
        #endregion

        #region 批量删除HM_IDENTIFYING表的数据。
        /// <summary>
        /// 批量删除HM_IDENTIFYING表的数据[对于缓存处理需要重写该方法]。
        /// </summary>
        /// <param name="ids">HM_IDENTIFYING对象主键【必填,多个用逗号分隔】。</param>
        /// <returns>返回批量删除是否成功。</returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // ids reaches the helper as one raw string from the query; this action does no parsing
            // of the list.
            return WitRealBatchDelete(ids);
        }
        #endregion

        #region 获取HM_IDENTIFYING表的数据。
        /// <summary>
        /// 获取HM_IDENTIFYING表的数据。
        /// </summary>
        /// <param name="filter">查询过滤器【可选】。</param>
        /// <returns>返回HM_IDENTIFYING对象数据。</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_HM_IDENTIFYING> Get([FromBody]KeywordFilter filter)
        {
            // Single-record lookup that reuses the KeywordFilter shape of Entities and
            // OrderEntities.
            return WitEntity(null,filter);
        }
        #endregion
    }
}
