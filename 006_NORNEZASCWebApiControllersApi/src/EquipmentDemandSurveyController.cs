/*
 * Serves T_CM_EQUIPMENT_DEMAND_SURVEY under api/CM/EquipmentDemandSurvey. Every action delegates
 * to a Wit* method of AuthorizeApiController and returns its result as is. Queries and saves read
 * JSON bodies from POST requests, while deletes read ids from GET query strings. The class holds
 * no fields, so it keeps no state between calls.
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
    /// Action names extend this prefix, so OrderPaged becomes POST
    /// api/CM/EquipmentDemandSurvey/OrderPaged.
    /// </summary>
    [Route("api/CM/EquipmentDemandSurvey")]
    public class EquipmentDemandSurveyController : AuthorizeApiController<T_CM_EQUIPMENT_DEMAND_SURVEY>
    {
        #region 关系1：关系左表（本文件全部操作以本表为主体）

        /// <summary>
        /// 获取筛选实体列表，keyword 为空则返回该条件下所有数据
        /// </summary>
        /// <param name="filter">关键字筛选列</param>
        /// <returns></returns>
        [HttpPost, Route("Entities")]
        public new JsonActionResult<IEnumerable<T_CM_EQUIPMENT_DEMAND_SURVEY>> Entities([FromBody] KeywordFilter filter)
        {
            // Hides the base Entities through new and forwards null plus the body filter to
            // WitEntities.
            return base.WitEntities(null, filter);
        }

        /// <summary>
        /// 获取筛选排序实体列表，keyword 为空则返回该条件下所有数据顺序为：IsValid DESC, AddTime desc
        /// </summary>
        /// <param name="filter">关键字筛选列</param>
        /// <returns></returns>
        [HttpPost, Route("OrderEntities")]
        public new JsonActionResult<IEnumerable<T_CM_EQUIPMENT_DEMAND_SURVEY>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Same request shape as Entities; only the delegate, WitOrderEntities, differs.
            return base.WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 获取分页数据
        /// </summary>
        /// <param name="pageFilter">筛选条件+分页参数</param>
        /// <returns></returns>
        [HttpPost, Route("Paged")]
        public new PagedActionResult<T_CM_EQUIPMENT_DEMAND_SURVEY> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // KeywordPageFilter carries both the keyword and the paging values, and WitPaged
            // receives it as it is.
            return base.WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 获取分页数据
        /// </summary>
        /// <param name="pageFilter">筛选条件+分页参数</param>
        /// <returns></returns>
        [HttpPost, Route("OrderPaged")]
        public new PagedActionResult<T_CM_EQUIPMENT_DEMAND_SURVEY> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Identical to Paged apart from calling WitOrderPaged.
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
            // The id is read from the GET query, for example Delete?id=abc, and handed to
            // WitRealDelete, whose bool is returned.
            return base.WitRealDelete(id);
        }

        /// <summary>
        /// 新增或修改
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        [HttpPost, Route("Update")]
        public new JsonActionResult<bool> Update([FromBody] T_CM_EQUIPMENT_DEMAND_SURVEY entity)
        {
            // Insert and update share this action, and WitUpdate chooses between them.
            return base.WitUpdate(entity);

        }

        /// <summary>
        /// 批量保存
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        [HttpPost, Route("BatchUpdate")]
        public new JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_CM_EQUIPMENT_DEMAND_SURVEY> entity)
        {
            // A null BatchUpdateModel does not throw here: entity?.Data evaluates to null and is
            // forwarded.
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
            // The single ids query value goes unparsed to WitRealBatchDelete.
            return base.WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 通过filter获取对象
        /// </summary>
        /// <param name="filter">筛选条件</param>
        /// <returns></returns>
        [HttpPost, Route("Get")]
        public new JsonActionResult<T_CM_EQUIPMENT_DEMAND_SURVEY> Get([FromBody] KeywordFilter filter)
        {
            // Fetches one entity through WitEntity, with null first and the body filter second.
            return base.WitEntity(null, filter);
        }

        #endregion
    }
}
