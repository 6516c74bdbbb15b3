/*
 * Exposes T_FM_MONITORING records under api/FM/Monitoring. Each action hands its bound input to
 * one helper inherited from AuthorizeApiController<T_FM_MONITORING> and returns that helper's
 * result unchanged. The read actions are POSTs that take a filter from the JSON body. The two
 * delete actions are GETs that take their ids from the query string. The class declares no fields,
 * so all checks and data access happen in the base helpers.
 */
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.FM.WebApi.Controllers.Api
{
    /// <summary>
    /// 监测站管理
    /// </summary>
    [Route("api/FM/Monitoring")]
    public class MonitoringController : AuthorizeApiController<T_FM_MONITORING>
    {
        #region Get
        /// <summary>
        /// 多个
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_MONITORING>> Entities([FromBody] KeywordFilter filter)
        {
            // The route resolves to POST api/FM/Monitoring/Entities. The helper's first argument
            // is null, and the filter is passed on with no null check.
            return WitEntities(null, filter);
        }
        /// <summary>
        /// 多个带排序
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_MONITORING>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Takes the same input as Entities; only the helper differs, here WitOrderEntities.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 分页
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FM_MONITORING> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Uses WitPaged and returns a PagedActionResult, where the non-paged reads return a
            // JsonActionResult.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 分页带排序
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FM_MONITORING> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // This is the paged counterpart of OrderEntities and is handled by WitOrderPaged.
            return WitOrderPaged(null, pageFilter);
        }
        #endregion
        #region Edit
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Because this is a GET with a plain string parameter, id binds from the query, e.g.
            // Delete?id=x. A missing id arrives as null.
            return WitRealDelete(id);
        }
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_MONITORING entity)
        {
            // The whole entity is read from the JSON body and passed to WitUpdate without any
            // change here.
            return WitUpdate(entity);
        }
        /// <summary>
        /// 批量保存(增/改)
        /// </summary>
        /// <param name="entity">要更新的数据</param>
        /// <returns>成功或失败</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_FM_MONITORING> entity)
        {
            // The ?. operator turns a null body into a null argument instead of an exception. Only
            // the wrapper's Data member is forwarded.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        /// <param name="ids">多个ID 以 , 分隔</param>
        /// <returns>成功或失败</returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The comma-joined string, e.g. ids=a,b, is passed on whole; it is not split here.
            return WitRealBatchDelete(ids);
        }

        #endregion
        /// <summary>
        /// 单个查询
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FM_MONITORING> Get([FromBody] KeywordFilter filter)
        {
            // Takes the same KeywordFilter as Entities, but WitEntity yields one record instead of
            // a collection.
            return WitEntity(null, filter);
        }
    }
}
