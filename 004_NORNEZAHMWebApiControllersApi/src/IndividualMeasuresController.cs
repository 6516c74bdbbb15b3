/*
 * Provides endpoints at api/HM/IndividualMeasures for T_HM_INDIVIDUAL_MEASURES rows. Every action
 * delegates in a single return statement to an inherited Wit* helper of AuthorizeApiController, so
 * changing behaviour means changing or overriding those helpers, not the routing here. Body-bound
 * POST actions cover lists, pages, single gets and updates. Query-bound GET actions cover deletes.
 * The controller holds no fields of its own.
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
    /// 个体防护基础表接口。
    /// </summary>
    [Route("api/HM/IndividualMeasures")]
    public class IndividualMeasuresController : AuthorizeApiController<T_HM_INDIVIDUAL_MEASURES>
    {
        #region 获取表HM_INDIVIDUAL_MEASURES数据集接口。
        /// <summary>
        /// 获取表HM_INDIVIDUAL_MEASURES数据集接口[主要用于下拉框等]。
        /// </summary>
        /// <param name="filter">查询过滤器【可选】。</param>
        /// <returns>返回下拉数据集接口。</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_INDIVIDUAL_MEASURES>> Entities([FromBody] KeywordFilter filter)
        {
            // Full path is POST api/HM/IndividualMeasures/Entities. Passing null as the first
            // argument means this action contributes nothing beyond the caller's filter.
            return WitEntities(null,filter);
        }
        #endregion

        #region 获取表HM_INDIVIDUAL_MEASURES有序数据集接口。
        /// <summary>
        /// 获取表HM_INDIVIDUAL_MEASURES有序数据集接口[主要用于下拉框、数据字典等]。
        /// </summary>
        /// <param name="filter">查询过滤器【可选】。</param>
        /// <returns>返回下拉数据集接口。</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_INDIVIDUAL_MEASURES>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Identical inputs to Entities, routed through the ordered helper instead.
            return WitOrderEntities(null,filter);
        }
        #endregion

        #region HM_INDIVIDUAL_MEASURES表分页表格查询接口。
        /// <summary>
        /// HM_INDIVIDUAL_MEASURES表分页表格查询接口。
        /// </summary>
        /// <param name="pageFilter">分页查询过滤器。</param>
        /// <returns>返回分页表格数据集。</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_INDIVIDUAL_MEASURES> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The pageFilter from the JSON body is passed intact. Page size and page number
            // handling belongs to the helper that builds the PagedActionResult.
            return WitPaged(null,pageFilter);
        }
        #endregion

        #region HM_INDIVIDUAL_MEASURES表有序状态分页表格查询接口。
        /// <summary>
        /// HM_INDIVIDUAL_MEASURES表有序状态分页表格查询接口。
        /// </summary>
        /// <param name="pageFilter">分页查询过滤器。</param>
        /// <returns>返回分页表格数据集。</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_INDIVIDUAL_MEASURES> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Ordered form of Paged with the same argument order, null first.
            return WitOrderPaged(null,pageFilter);
        }
        #endregion

        #region 删除HM_INDIVIDUAL_MEASURES表的数据。
        /// <summary>
        /// 删除HM_INDIVIDUAL_MEASURES表的数据[对于缓存处理需要重写该方法]。
        /// </summary>
        /// <param name="id">主键【必填】。</param>
        /// <returns>返回删除是否成功。</returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Without a route segment or binding attribute, id comes from the query string, as in
            // GET api/HM/IndividualMeasures/Delete?id=abc. A null id is forwarded unchanged.
            return WitRealDelete(id);
        }
        #endregion

        #region 更新HM_INDIVIDUAL_MEASURES表的数据。
        /// <summary>
        /// 更新HM_INDIVIDUAL_MEASURES表的数据[对于缓存处理需要重写该方法]。
        /// </summary>
        /// <param name="entity">HM_INDIVIDUAL_MEASURES数据实体【必填】。</param>
        /// <returns>返回更新是否成功。</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_HM_INDIVIDUAL_MEASURES entity)
        {
            // No validation or transformation is applied here; the helper receives the bound
            // entity directly.
            return WitUpdate(entity);
        }
        #endregion

        #region 批量更新HM_INDIVIDUAL_MEASURES表的数据。
        /// <summary>
        /// 批量更新HM_INDIVIDUAL_MEASURES表的数据[对于缓存处理需要重写该方法]。
        /// </summary>
        /// <param name="entity">HM_INDIVIDUAL_MEASURES批量数据实体【必填】。</param>
        /// <returns>返回批量更新是否成功。</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_INDIVIDUAL_MEASURES> entity)
        {
            // ?. yields null when the wrapper itself is null, so this line cannot throw on a null
            // body model and the helper gets null.
            return WitBantchUpdate(entity?.Data);
        }
        #endregion

        #region 批量删除HM_INDIVIDUAL_MEASURES表的数据。
        /// <summary>
        /// 批量删除HM_INDIVIDUAL_MEASURES表的数据[对于缓存处理需要重写该方法]。
        /// </summary>
        /// <param name="ids">HM_INDIVIDUAL_MEASURES对象主键【必填,多个用逗号分隔】。</param>
        /// <returns>返回批量删除是否成功。</returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The query value is forwarded whole; the comma-separated list is not split in this
            // action.
            return WitRealBatchDelete(ids);
        }
        #endregion

        #region 获取HM_INDIVIDUAL_MEASURES表的数据。
        /// <summary>
        /// 获取HM_INDIVIDUAL_MEASURES表的数据。
        /// </summary>
        /// <param name="filter">查询过滤器【可选】。</param>
        /// <returns>返回HM_INDIVIDUAL_MEASURES对象数据。</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_HM_INDIVIDUAL_MEASURES> Get([FromBody]KeywordFilter filter)
        {
            // Returns one record through the single-entity helper, using the same filter type as
            // the list actions.
            return WitEntity(null,filter);
        }
        #endregion
    }
}
