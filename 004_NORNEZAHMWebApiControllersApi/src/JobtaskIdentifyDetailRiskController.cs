/*
 * Serves HTTP endpoints under api/HM/JobtaskIdentifyDetailRisk for
 * T_HM_JOBTASK_IDENTIFY_DETAIL_RISK. Each action makes one call to an inherited Wit* method of
 * AuthorizeApiController, which is closed over this entity type. ASP.NET Core binds the request
 * data, and it is passed on unchanged. The controller holds no state, and its actions need no call
 * order.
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
    /// 作业活动辨识作业危害表API
    /// </summary>
    [Route("api/HM/JobtaskIdentifyDetailRisk")]
    public class JobtaskIdentifyDetailRiskController : AuthorizeApiController<T_HM_JOBTASK_IDENTIFY_DETAIL_RISK>
    {
        #region 重载方法
        /// <summary>
        /// 查询实体列表信息，动态条件、动态排序。
        /// </summary>
        [HttpPost("Entities")]
        public JsonActionResult<IEnumerable<T_HM_JOBTASK_IDENTIFY_DETAIL_RISK>> Entities([FromBody] KeywordFilter filter)
        {
            // Passes null as the first argument and the bound filter unchanged, so the inherited
            // method builds the list.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 带排序查询实体列表信息，动态条件、不分页、带排序。
        /// </summary>
        [HttpPost("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_JOBTASK_IDENTIFY_DETAIL_RISK>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Same shape as Entities, but it calls the ordered variant WitOrderEntities.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 分页查询实体，动态条件、带排序。
        /// </summary>
        [HttpPost("Paged")]
        public PagedActionResult<T_HM_JOBTASK_IDENTIFY_DETAIL_RISK> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paging values travel inside KeywordPageFilter; no defaults or limits are applied
            // here.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 分页查询实体，动态条件、带排序。
        /// </summary>
        [HttpPost("OrderPaged")]
        public PagedActionResult<T_HM_JOBTASK_IDENTIFY_DETAIL_RISK> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // The only difference from Paged is the call to WitOrderPaged instead of WitPaged.
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 根据Id删除实体，物理删除。
        /// </summary>
        [HttpGet("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // On this GET action the id binds from the query string; an absent value binds as null
            // and goes through unchecked.
            return WitRealDelete(id);
        }


        /// <summary>
        /// 单条插入或者更新-更新。
        /// </summary>
        [HttpPost("Update")]
        public JsonActionResult<bool> Update([FromBody] T_HM_JOBTASK_IDENTIFY_DETAIL_RISK entity)
        {
            // The JSON body is handed over as is; WitUpdate decides between insert and update.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量插入或者更新。
        /// </summary>
        [HttpPost("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_JOBTASK_IDENTIFY_DETAIL_RISK> entity)
        {
            // With the null-conditional operator, an empty body sends null to WitBantchUpdate
            // instead of throwing here.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 根据Id批量删除实体，物理删除。
        /// </summary>
        [HttpGet("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // All ids arrive as one query-string value, and WitRealBatchDelete parses it.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 获取单条记录。
        /// </summary>
        [HttpPost("Get")]
        public JsonActionResult<T_HM_JOBTASK_IDENTIFY_DETAIL_RISK> Get([FromBody] KeywordFilter filter)
        {
            // Uses POST so a full KeywordFilter body can select the record; null again fills the
            // first argument.
            return WitEntity(null, filter);
        }
        #endregion
    }
}
