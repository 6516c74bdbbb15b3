/*
 * Exposes HTTP endpoints under api/SE/ThreeLevelSafeEduCard for T_SE_THREE_LEVEL_SAFE_EDU_CARD
 * records. Each action is one call into a method inherited from
 * AuthorizeApiController<T_SE_THREE_LEVEL_SAFE_EDU_CARD>, and that method's result is returned
 * unchanged. Queries, Get and updates read a JSON body over POST, while both delete actions use
 * GET with query-string input. The controller holds no fields, so its calls share no state here
 * and need no set order.
 */
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.SE;
using Microsoft.AspNetCore.Mvc;
using System.Collections;
using System.Collections.Generic;
using NORNEZA.Utility;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    /// <summary>
    /// 三级安全教育记录数据处理
    /// </summary>
    [Route("api/SE/ThreeLevelSafeEduCard")]
    public class ThreeLevelSafeEduCardController : AuthorizeApiController<T_SE_THREE_LEVEL_SAFE_EDU_CARD>
    {
        #region 基础方法

        /// <summary>
        /// 信息查询
        /// </summary>
        /// <param name="filter">查询过滤条件</param>
        /// <returns>数据对象列表，IEnumerable<T></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_SE_THREE_LEVEL_SAFE_EDU_CARD>> Entities([FromBody] KeywordFilter filter)
        {
            // Passes null first and the body's filter second; the response is exactly what
            // WitEntities builds.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 信息查询，调用OrderSetter设置排序
        /// </summary>
        /// <param name="filter">查询过滤条件</param>
        /// <returns>数据对象列表，IEnumerable<T></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_SE_THREE_LEVEL_SAFE_EDU_CARD>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Takes the same inputs as Entities and differs only in calling WitOrderEntities.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 分页查询
        /// </summary>
        /// <param name="pageFilter">查询过滤条件</param>
        /// <example>
        /// pageFilter="{"Filters":[{"Field":"",Value":[该数据字段可筛选的值],"Operator":"相等于","IsDefault":true,"DefaultValue":"{GUID}"}],"PageSize":30,"PageIndex":0}"
        ///  当该查询为外键查询时，IsDefault为true,DefaultValue为外键ID
        /// </example>
        /// <returns>数据对象列表，PagedResult<T>>》》》PagedResult<T>已实现IEnumerable<T>接口</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_SE_THREE_LEVEL_SAFE_EDU_CARD> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The full route is POST api/SE/ThreeLevelSafeEduCard/Paged, and PageSize and
            // PageIndex reach WitPaged with no check here.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 分页查询，调用OrderSetter设置排序
        /// </summary>
        /// <param name="pageFilter">查询过滤条件</param>
        /// <example>
        /// pageFilter="{"Filters":[{"Field":"",Value":[该数据字段可筛选的值],"Operator":"相等于","IsDefault":true,"DefaultValue":"{GUID}"}],"PageSize":30,"PageIndex":0}"
        ///  当该查询为外键查询时，IsDefault为true,DefaultValue为外键ID
        /// </example>
        /// <returns>数据对象列表，PagedResult<T>>》》》PagedResult<T>已实现IEnumerable<T>接口</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_SE_THREE_LEVEL_SAFE_EDU_CARD> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Mirrors Paged with the same null first argument, but calls WitOrderPaged.
            return WitOrderPaged(null, pageFilter);
        }


        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id">数据对象Id</param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The id comes from the query string, as in GET .../Delete?id=abc, because no route
            // template has an {id} segment; if it is absent, null is passed on.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="entity">对象实体</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_SE_THREE_LEVEL_SAFE_EDU_CARD entity)
        {
            // The whole entity from the body goes to WitUpdate, and its bool becomes the response.
            return WitUpdate(entity);
        }


        /// <summary>
        /// 批量更新
        /// </summary>
        /// <param name="entity">对象实体</param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_SE_THREE_LEVEL_SAFE_EDU_CARD> entity)
        {
            // Because of ?., a null request model sends null to WitBantchUpdate instead of
            // throwing here; otherwise only Data is passed.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The ids arrive as one query-string value and are passed on unsplit.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 单一查询
        /// </summary>
        /// <param name="filter">查询过滤条件</param>
        /// <returns>数据对象 ，T></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_SE_THREE_LEVEL_SAFE_EDU_CARD> Get([FromBody] KeywordFilter filter)
        {
            // Takes the same KeywordFilter as Entities but returns a single record from WitEntity.
            return WitEntity(null, filter);
        }

        #endregion


    }
}
