/*
 * Serves HTTP endpoints under api/SE/ThreeLevelSafeTrainRecord for
 * T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD rows. Every action forwards its input to an inherited method
 * of AuthorizeApiController<T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD> and returns that result as is.
 * Reads and updates come as POST with JSON bodies; single and batch deletes come as GET with
 * query-string values. No state is kept in the controller, so the actions can be called in any
 * order.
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
    /// 三级安全教育记录登记表数据处理
    /// </summary>
    [Route("api/SE/ThreeLevelSafeTrainRecord")]
    public class ThreeLevelSafeTrainRecordController : AuthorizeApiController<T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD>
    {
        #region 基础方法

        /// <summary>
        /// 信息查询
        /// </summary>
        /// <param name="filter">查询过滤条件</param>
        /// <returns>数据对象列表，IEnumerable<T></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD>> Entities([FromBody] KeywordFilter filter)
        {
            // The null first argument and the body's filter go to WitEntities unchanged.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 信息查询，调用OrderSetter设置排序
        /// </summary>
        /// <param name="filter">查询过滤条件</param>
        /// <returns>数据对象列表，IEnumerable<T></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Same input as Entities, but the call goes to WitOrderEntities instead.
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
        public PagedActionResult<T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Reached at POST api/SE/ThreeLevelSafeTrainRecord/Paged, this passes the paging
            // filter to WitPaged without checking it here.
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
        public PagedActionResult<T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Identical to Paged except that WitOrderPaged is called.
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
            // With no {id} in the route, id binds from the query string, for example ?id=abc, and
            // an omitted id reaches WitRealDelete as null.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="entity">对象实体</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD entity)
        {
            // Forwards the deserialized body entity, and the bool returned by WitUpdate is the
            // response.
            return WitUpdate(entity);
        }


        /// <summary>
        /// 批量更新
        /// </summary>
        /// <param name="entity">对象实体</param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD> entity)
        {
            // The null-conditional access passes null on when the request model is null; otherwise
            // only its Data goes to WitBantchUpdate.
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
            // One raw query-string value holds every id, and this action does not split it.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 单一查询
        /// </summary>
        /// <param name="filter">查询过滤条件</param>
        /// <returns>数据对象 ，T></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD> Get([FromBody] KeywordFilter filter)
        {
            // Shares the KeywordFilter input of Entities, but WitEntity yields one
            // T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD instead of a list.
            return WitEntity(null, filter);
        }

        #endregion


    }
}
