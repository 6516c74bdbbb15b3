/*
 * Serves T_CM_EQUIPMENT_DEMAND_SURVEY_DETAIL over HTTP. Each action forwards its input to the
 * matching Wit* method inherited from AuthorizeApiController and returns the result untouched.
 * Keyword and page filters and entities come from POST bodies, and ids come from GET query
 * strings. The class has no fields, so nothing in it ties one call to another.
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
    /// Prefix for every action route, so BatchUpdate is POST
    /// api/CM/EquipmentDemandSurveyDetail/BatchUpdate.
    /// </summary>
    [Route("api/CM/EquipmentDemandSurveyDetail")]
    public class EquipmentDemandSurveyDetailController : AuthorizeApiController<T_CM_EQUIPMENT_DEMAND_SURVEY_DETAIL>
    {
        #region 关系1：关系左表（本文件全部操作以本表为主体）

        /// <summary>
        /// 获取筛选实体列表，keyword 为空则返回该条件下所有数据
        /// </summary>
        /// <param name="filter">关键字筛选列</param>
        /// <returns></returns>
        [HttpPost, Route("Entities")]
        public new JsonActionResult<IEnumerable<T_CM_EQUIPMENT_DEMAND_SURVEY_DETAIL>> Entities([FromBody] KeywordFilter filter)
        {
            // The new modifier hides the base Entities. Null and the body filter go to
            // WitEntities.
            return base.WitEntities(null, filter);
        }

        /// <summary>
        /// 获取筛选排序实体列表，keyword 为空则返回该条件下所有数据顺序为：IsValid DESC, AddTime desc
        /// </summary>
        /// <param name="filter">关键字筛选列</param>
        /// <returns></returns>
        [HttpPost, Route("OrderEntities")]
        public new JsonActionResult<IEnumerable<T_CM_EQUIPMENT_DEMAND_SURVEY_DETAIL>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Takes the same KeywordFilter as Entities but calls WitOrderEntities; no sorting
            // happens in this class.
            return base.WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 获取分页数据
        /// </summary>
        /// <param name="pageFilter">筛选条件+分页参数</param>
        /// <returns></returns>
        [HttpPost, Route("Paged")]
        public new PagedActionResult<T_CM_EQUIPMENT_DEMAND_SURVEY_DETAIL> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Keyword and paging values share one KeywordPageFilter, which passes to WitPaged
            // unchanged.
            return base.WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 获取分页数据
        /// </summary>
        /// <param name="pageFilter">筛选条件+分页参数</param>
        /// <returns></returns>
        [HttpPost, Route("OrderPaged")]
        public new PagedActionResult<T_CM_EQUIPMENT_DEMAND_SURVEY_DETAIL> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Same as Paged except for the WitOrderPaged call.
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
            // GET binds id from the query, so Delete?id=abc passes "abc" to WitRealDelete and
            // returns its bool.
            return base.WitRealDelete(id);
        }

        /// <summary>
        /// 新增或修改
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        [HttpPost, Route("Update")]
        public new JsonActionResult<bool> Update([FromBody] T_CM_EQUIPMENT_DEMAND_SURVEY_DETAIL entity)
        {
            // One action for both adding and editing; WitUpdate makes that choice.
            return base.WitUpdate(entity);

        }

        /// <summary>
        /// 批量保存
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        [HttpPost, Route("BatchUpdate")]
        public new JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_CM_EQUIPMENT_DEMAND_SURVEY_DETAIL> entity)
        {
            // entity?.Data keeps a null body model from throwing here and forwards null to
            // WitBantchUpdate.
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
            // ids stays one string and is passed unsplit to WitRealBatchDelete.
            return base.WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 通过filter获取对象
        /// </summary>
        /// <param name="filter">筛选条件</param>
        /// <returns></returns>
        [HttpPost, Route("Get")]
        public new JsonActionResult<T_CM_EQUIPMENT_DEMAND_SURVEY_DETAIL> Get([FromBody] KeywordFilter filter)
        {
            // Single-entity counterpart of Entities, calling WitEntity with null and the body
            // filter.
            return base.WitEntity(null, filter);
        }

        #endregion
    }
}
