/*
 * Routes requests under api/SE/ThreeLevelSafeTrainRecordFile to operations on
 * T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD_FILE entities. Each action makes one call to a method
 * inherited from AuthorizeApiController<T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD_FILE> and returns
 * whatever it gives back. POST actions read JSON bodies; Delete and BatchDelete use GET and read
 * the query string. The class declares no fields, so no state is shared here and no call order is
 * required.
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
    /// 三级安全教育记录附件数据处理
    /// </summary>
    [Route("api/SE/ThreeLevelSafeTrainRecordFile")]
    public class ThreeLevelSafeTrainRecordFileController : AuthorizeApiController<T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD_FILE>
    {
        #region 基础方法

        /// <summary>
        /// 信息查询
        /// </summary>
        /// <param name="filter">查询过滤条件</param>
        /// <returns>数据对象列表，IEnumerable<T></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD_FILE>> Entities([FromBody] KeywordFilter filter)
        {
            // Hands WitEntities a null first argument and the parsed filter, and returns its
            // result directly.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 信息查询，调用OrderSetter设置排序
        /// </summary>
        /// <param name="filter">查询过滤条件</param>
        /// <returns>数据对象列表，IEnumerable<T></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD_FILE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Uses the same arguments as Entities but calls WitOrderEntities.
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
        public PagedActionResult<T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD_FILE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The full path is POST api/SE/ThreeLevelSafeTrainRecordFile/Paged, and the filter's
            // page values go to WitPaged as sent.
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
        public PagedActionResult<T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD_FILE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Matches Paged in its inputs; only the target, WitOrderPaged, differs.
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
            // The id is bound from the query string, as in .../Delete?id=abc, since the route has
            // no {id} segment; a missing value is passed as null.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="entity">对象实体</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD_FILE entity)
        {
            // Sends the body's entity to WitUpdate, and the bool it returns is the result.
            return WitUpdate(entity);
        }


        /// <summary>
        /// 批量更新
        /// </summary>
        /// <param name="entity">对象实体</param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD_FILE> entity)
        {
            // If the request model is null, ?. yields null for WitBantchUpdate; otherwise only the
            // Data member is forwarded.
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
            // The ids query-string value is passed on whole, so any parsing happens in
            // WitRealBatchDelete.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 单一查询
        /// </summary>
        /// <param name="filter">查询过滤条件</param>
        /// <returns>数据对象 ，T></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD_FILE> Get([FromBody] KeywordFilter filter)
        {
            // Uses the same filter type as Entities, but WitEntity returns a single file record.
            return WitEntity(null, filter);
        }

        #endregion


    }
}
