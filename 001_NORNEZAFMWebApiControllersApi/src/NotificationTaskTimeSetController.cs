/*
 * Publishes T_FM_NOTIFICATION_TASK_TIME_SET records at api/FM/NotificationTaskTimeSet. Every
 * action is one call into a helper inherited from
 * AuthorizeApiController<T_FM_NOTIFICATION_TASK_TIME_SET>, and the helper's result is returned as
 * is. List, page and single reads use POST with a JSON filter, and updates likewise send JSON
 * bodies. Single and batch deletes use GET with query-string ids. No fields are declared here, so
 * filtering, persistence and result shaping are all done by the base helpers.
 */
using NORNEZA.BaseData.Domain;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Services;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.FM.WebApi.Controllers.Api
{
    /// <summary>
    /// 系统设置-生成预警通知对时间的设置
    /// </summary>
    [Route("api/FM/NotificationTaskTimeSet")]
    public class NotificationTaskTimeSetController : AuthorizeApiController<T_FM_NOTIFICATION_TASK_TIME_SET>
    {
        #region Get
        /// <summary>
        /// 多个
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_NOTIFICATION_TASK_TIME_SET>> Entities([FromBody] KeywordFilter filter)
        {
            // The route is POST api/FM/NotificationTaskTimeSet/Entities. The first helper argument
            // is fixed at null, and the filter is forwarded as bound.
            return WitEntities(null, filter);
        }
        /// <summary>
        /// 多个带排序
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_NOTIFICATION_TASK_TIME_SET>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // The request is the same as for Entities; the only difference is the call to
            // WitOrderEntities.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 分页
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FM_NOTIFICATION_TASK_TIME_SET> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The body is a KeywordPageFilter rather than a KeywordFilter. The reply is the
            // PagedActionResult built by WitPaged.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 分页带排序
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FM_NOTIFICATION_TASK_TIME_SET> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // This is the ordered form of Paged, delegated to WitOrderPaged.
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
            // The plain string id is bound from the query of this GET, e.g. Delete?id=x. If the id
            // is omitted, it comes through as null.
            return WitRealDelete(id);
        }
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_NOTIFICATION_TASK_TIME_SET entity)
        {
            // The record is deserialized from the body and forwarded to WitUpdate unchanged.
            return WitUpdate(entity);
        }
        /// <summary>
        /// 批量保存(增/改)
        /// </summary>
        /// <param name="entity">要更新的数据</param>
        /// <returns>成功或失败</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_FM_NOTIFICATION_TASK_TIME_SET> entity)
        {
            // The null-conditional access keeps a null body from throwing here; WitBantchUpdate
            // then receives null. Only the Data member of the wrapper is passed.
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
            // The comma-separated ids string is handed over intact, with no parsing in this
            // action.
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
        public JsonActionResult<T_FM_NOTIFICATION_TASK_TIME_SET> Get([FromBody] KeywordFilter filter)
        {
            // Reads with a KeywordFilter like Entities does, but returns one record through
            // WitEntity.
            return WitEntity(null, filter);
        }
    }
}
