/*
 * Serves T_CM_DRILL_SUMMARY_REQUIREMENT_TYPE over HTTP through thin actions. Each action passes
 * its request input to the matching Wit* method of AuthorizeApiController and returns that
 * method's result. Filters and entities come from POST bodies, and single or batch ids come from
 * GET query strings. No fields are declared, so the actions can be called in any order.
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
    /// Serves as the route prefix for every action, so Get is reached at POST
    /// api/CM/DrillSummaryRequirementType/Get.
    /// </summary>
    [Route("api/CM/DrillSummaryRequirementType")]
    public class DrillSummaryRequirementTypeController : AuthorizeApiController<T_CM_DRILL_SUMMARY_REQUIREMENT_TYPE>
    {
        #region 关系1：关系左表（本文件全部操作以本表为主体）

        /// <summary>
        /// 获取筛选实体列表，keyword 为空则返回该条件下所有数据
        /// </summary>
        /// <param name="filter">关键字筛选列</param>
        /// <returns></returns>
        [HttpPost, Route("Entities")]
        public new JsonActionResult<IEnumerable<T_CM_DRILL_SUMMARY_REQUIREMENT_TYPE>> Entities([FromBody] KeywordFilter filter)
        {
            // The new keyword hides the inherited Entities. The call passes null as the first
            // argument and the filter as the second.
            return base.WitEntities(null, filter);
        }

        /// <summary>
        /// 获取筛选排序实体列表，keyword 为空则返回该条件下所有数据顺序为：IsValid DESC, AddTime desc
        /// </summary>
        /// <param name="filter">关键字筛选列</param>
        /// <returns></returns>
        [HttpPost, Route("OrderEntities")]
        public new JsonActionResult<IEnumerable<T_CM_DRILL_SUMMARY_REQUIREMENT_TYPE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Same KeywordFilter as Entities, routed to WitOrderEntities; this class applies no
            // sort of its own.
            return base.WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 获取分页数据
        /// </summary>
        /// <param name="pageFilter">筛选条件+分页参数</param>
        /// <returns></returns>
        [HttpPost, Route("Paged")]
        public new PagedActionResult<T_CM_DRILL_SUMMARY_REQUIREMENT_TYPE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paging and keyword values travel together in KeywordPageFilter and reach WitPaged
            // unaltered.
            return base.WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 获取分页数据
        /// </summary>
        /// <param name="pageFilter">筛选条件+分页参数</param>
        /// <returns></returns>
        [HttpPost, Route("OrderPaged")]
        public new PagedActionResult<T_CM_DRILL_SUMMARY_REQUIREMENT_TYPE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Mirrors Paged except that it delegates to WitOrderPaged.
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
            // With GET, id comes from the query, so Delete?id=abc gives "abc". The bool comes from
            // WitRealDelete.
            return base.WitRealDelete(id);
        }

        /// <summary>
        /// 新增或修改
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        [HttpPost, Route("Update")]
        public new JsonActionResult<bool> Update([FromBody] T_CM_DRILL_SUMMARY_REQUIREMENT_TYPE entity)
        {
            // Insert or update is decided by WitUpdate; this action only forwards the body entity.
            return base.WitUpdate(entity);

        }

        /// <summary>
        /// 批量保存
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        [HttpPost, Route("BatchUpdate")]
        public new JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_CM_DRILL_SUMMARY_REQUIREMENT_TYPE> entity)
        {
            // The ?. operator turns a null batch model into a null argument instead of a
            // NullReferenceException here.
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
            // The ids string is forwarded as a whole to WitRealBatchDelete, without splitting or
            // validation here.
            return base.WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 通过filter获取对象
        /// </summary>
        /// <param name="filter">筛选条件</param>
        /// <returns></returns>
        [HttpPost, Route("Get")]
        public new JsonActionResult<T_CM_DRILL_SUMMARY_REQUIREMENT_TYPE> Get([FromBody] KeywordFilter filter)
        {
            // Single-entity lookup via WitEntity, with the same null first argument as the list
            // queries.
            return base.WitEntity(null, filter);
        }

        #endregion
    }
}
