/*
 * Handles HTTP calls under api/SE/ThreeLevelSafeTrainRecordSignatureFile for
 * T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD_SIGNATURE_FILE records. Each endpoint is a one-line
 * pass-through to an inherited method of
 * AuthorizeApiController<T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD_SIGNATURE_FILE>, and the controller
 * does no work of its own. Queries, Get, Update and BatchUpdate take POST bodies in JSON; Delete
 * and BatchDelete take GET query-string values. With no fields in this class, calls share no state
 * and may come in any order.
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
    /// 三级安全教育记录签名文件数据处理
    /// </summary>
    [Route("api/SE/ThreeLevelSafeTrainRecordSignatureFile")]
    public class ThreeLevelSafeTrainRecordSignatureFileController : AuthorizeApiController<T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD_SIGNATURE_FILE>
    {
        #region 基础方法

        /// <summary>
        /// 信息查询
        /// </summary>
        /// <param name="filter">查询过滤条件</param>
        /// <returns>数据对象列表，IEnumerable<T></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD_SIGNATURE_FILE>> Entities([FromBody] KeywordFilter filter)
        {
            // Sends null and the request's filter to WitEntities, and returns its result
            // unchanged.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 信息查询，调用OrderSetter设置排序
        /// </summary>
        /// <param name="filter">查询过滤条件</param>
        /// <returns>数据对象列表，IEnumerable<T></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD_SIGNATURE_FILE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // The inputs match Entities; the only change is that WitOrderEntities handles the
            // call.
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
        public PagedActionResult<T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD_SIGNATURE_FILE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Reached at POST api/SE/ThreeLevelSafeTrainRecordSignatureFile/Paged, this forwards
            // PageSize and PageIndex without checking them.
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
        public PagedActionResult<T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD_SIGNATURE_FILE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Works like Paged but calls WitOrderPaged, with the same null first argument.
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
            // Without an {id} route segment, id is read from the query string, for example
            // ?id=abc, and an omitted id becomes null before WitRealDelete gets it.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="entity">对象实体</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD_SIGNATURE_FILE entity)
        {
            // The deserialized body entity goes to WitUpdate, and its bool outcome is the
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
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD_SIGNATURE_FILE> entity)
        {
            // Through ?., a null request model turns into a null argument rather than an exception
            // here; otherwise only Data is forwarded to WitBantchUpdate.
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
            // The ids come as one unsplit query-string string and are passed to WitRealBatchDelete
            // unchanged.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 单一查询
        /// </summary>
        /// <param name="filter">查询过滤条件</param>
        /// <returns>数据对象 ，T></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD_SIGNATURE_FILE> Get([FromBody] KeywordFilter filter)
        {
            // Shares Entities' KeywordFilter input but returns a single signature file record from
            // WitEntity.
            return WitEntity(null, filter);
        }

        #endregion


    }
}
