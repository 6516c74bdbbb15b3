/*
 * Serves HTTP endpoints under api/HM/JobtaskIdentifyFile for T_HM_JOBTASK_IDENTIFY_FILE. Every
 * action makes a single call to an inherited Wit* method of AuthorizeApiController, which is typed
 * to this entity. Bound request data goes through without validation in this class. The controller
 * keeps no state, and any action can be called in any order.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    /// <summary>
    /// 作业活动辨识文件表API
    /// </summary>
    [Route("api/HM/JobtaskIdentifyFile")]
    public class JobtaskIdentifyFileController : AuthorizeApiController<T_HM_JOBTASK_IDENTIFY_FILE>
    {
        #region 重载方法
        /// <summary>
        /// 查询实体列表信息，动态条件、动态排序。
        /// </summary>
        [HttpPost("Entities")]
        public JsonActionResult<IEnumerable<T_HM_JOBTASK_IDENTIFY_FILE>> Entities([FromBody] KeywordFilter filter)
        {
            // Null fills the first argument, and the filter is forwarded untouched, so WitEntities
            // produces the result.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 带排序查询实体列表信息，动态条件、不分页、带排序。
        /// </summary>
        [HttpPost("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_JOBTASK_IDENTIFY_FILE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Differs from Entities only by calling WitOrderEntities.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 分页查询实体，动态条件、带排序。
        /// </summary>
        [HttpPost("Paged")]
        public PagedActionResult<T_HM_JOBTASK_IDENTIFY_FILE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Page number and size come from the body's KeywordPageFilter, with no bounds applied
            // here.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 分页查询实体，动态条件、带排序。
        /// </summary>
        [HttpPost("OrderPaged")]
        public PagedActionResult<T_HM_JOBTASK_IDENTIFY_FILE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Matches Paged except for the target, which is WitOrderPaged.
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 根据Id删除实体，物理删除。
        /// </summary>
        [HttpGet("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // On a GET the simple id parameter binds from the query string; a missing id reaches
            // WitRealDelete as null.
            return WitRealDelete(id);
        }


        /// <summary>
        /// 单条插入或者更新-更新。
        /// </summary>
        [HttpPost("Update")]
        public JsonActionResult<bool> Update([FromBody] T_HM_JOBTASK_IDENTIFY_FILE entity)
        {
            // The deserialized entity goes straight to WitUpdate, which chooses between insert and
            // update.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量插入或者更新。
        /// </summary>
        [HttpPost("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_JOBTASK_IDENTIFY_FILE> entity)
        {
            // A null body yields null through the ?. operator rather than an exception; only Data
            // is forwarded.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 根据Id批量删除实体，物理删除。
        /// </summary>
        [HttpGet("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The ids string is passed whole, and WitRealBatchDelete splits it.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 获取单条记录。
        /// </summary>
        [HttpPost("Get")]
        public JsonActionResult<T_HM_JOBTASK_IDENTIFY_FILE> Get([FromBody] KeywordFilter filter)
        {
            // POST lets a KeywordFilter body pick the record; the first argument is null, as in
            // the list actions.
            return WitEntity(null, filter);
        }
        #endregion
    }
}
