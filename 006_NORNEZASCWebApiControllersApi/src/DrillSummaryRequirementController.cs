/*
 * Serves T_CM_DRILL_SUMMARY_REQUIREMENT under api/CM/DrillSummaryRequirement. Every action is a
 * one-line pass-through to a Wit* method of AuthorizeApiController, and its result comes back
 * untouched. Read actions take keyword or page filters in a POST body, save actions take entities,
 * and delete actions take ids from the query string. There are no fields of its own, so calls
 * carry no shared state in this class.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.CM;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    /// <summary>
    /// Action paths are appended to this, so Paged becomes POST
    /// api/CM/DrillSummaryRequirement/Paged.
    /// </summary>
    [Route("api/CM/DrillSummaryRequirement")]
    public class DrillSummaryRequirementController : AuthorizeApiController<T_CM_DRILL_SUMMARY_REQUIREMENT>
    {
        #region 关系1：关系左表（本文件全部操作以本表为主体）

        /// <summary>
        /// 获取筛选实体列表，keyword 为空则返回该条件下所有数据
        /// </summary>
        /// <param name="filter">关键字筛选列</param>
        /// <returns></returns>
        [HttpPost, Route("Entities")]
        public new JsonActionResult<IEnumerable<T_CM_DRILL_SUMMARY_REQUIREMENT>> Entities([FromBody] KeywordFilter filter)
        {
            // Because of new, this member hides the base Entities. It forwards null plus the body
            // filter to WitEntities.
            return base.WitEntities(null, filter);
        }

        /// <summary>
        /// 获取筛选排序实体列表，keyword 为空则返回该条件下所有数据顺序为：IsValid DESC, AddTime desc
        /// </summary>
        /// <param name="filter">关键字筛选列</param>
        /// <returns></returns>
        [HttpPost, Route("OrderEntities")]
        public new JsonActionResult<IEnumerable<T_CM_DRILL_SUMMARY_REQUIREMENT>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Only the base call, WitOrderEntities, separates this from Entities; the input is the
            // same KeywordFilter.
            return base.WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 获取分页数据
        /// </summary>
        /// <param name="pageFilter">筛选条件+分页参数</param>
        /// <returns></returns>
        [HttpPost, Route("Paged")]
        public new PagedActionResult<T_CM_DRILL_SUMMARY_REQUIREMENT> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // KeywordPageFilter carries the keyword and the paging values together; both go to
            // WitPaged unchanged.
            return base.WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 获取分页数据
        /// </summary>
        /// <param name="pageFilter">筛选条件+分页参数</param>
        /// <returns></returns>
        [HttpPost, Route("OrderPaged")]
        public new PagedActionResult<T_CM_DRILL_SUMMARY_REQUIREMENT> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Same input as Paged, but delegates to WitOrderPaged instead.
            return base.WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="id">keyid</param>
        /// <returns></returns>
        [HttpGet, Route("Delete")]
        public new JsonActionResult<bool> Delete(string id)
        {
            // The id is bound from the query string of a GET, for example Delete?id=abc, and goes
            // straight to WitRealDelete.
            return base.WitRealDelete(id);
        }

        /// <summary>
        /// 新增或修改
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        [HttpPost, Route("Update")]
        public new JsonActionResult<bool> Update([FromBody] T_CM_DRILL_SUMMARY_REQUIREMENT entity)
        {
            // Handles both adding and editing, and leaves the decision between them to WitUpdate.
            return base.WitUpdate(entity);

        }

        /// <summary>
        /// 批量保存
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        [HttpPost, Route("BatchUpdate")]
        public new JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_CM_DRILL_SUMMARY_REQUIREMENT> entity)
        {
            // If the body model is null, entity?.Data yields null rather than throwing, and that
            // null reaches WitBantchUpdate.
            return base.WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 根据ID批量删除
        /// </summary>
        /// <param name="ids">id数组</param>
        /// <returns></returns>
        [HttpGet, Route("BatchDelete")]
        public new JsonActionResult<bool> BatchDelete(string ids)
        {
            // ids is one query string value that is passed whole to WitRealBatchDelete, with no
            // parsing here.
            return base.WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 通过filter获取对象
        /// </summary>
        /// <param name="filter">筛选条件</param>
        /// <returns></returns>
        [HttpPost, Route("Get")]
        public new JsonActionResult<T_CM_DRILL_SUMMARY_REQUIREMENT> Get([FromBody] KeywordFilter filter)
        {
            // Returns a single entity from WitEntity, using the same null-then-filter arguments as
            // Entities.
            return base.WitEntity(null, filter);
        }

        #endregion
    }
}
