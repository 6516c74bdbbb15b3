/*
 * Serves HTTP endpoints under api/HM/LicenseAnalysisDetailRisk for
 * T_HM_LICENSE_ANALYSIS_DETAIL_RISK. Every action delegates in one call to an inherited Wit*
 * method of AuthorizeApiController, which is typed to this entity. Bound request data passes
 * through without checks in this class. The controller keeps no state, and no action depends on
 * another being called first.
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
    /// 作业活动辨识VIEW危害API
    /// </summary>
    [Route("api/HM/LicenseAnalysisDetailRisk")]
    public class LicenseAnalysisDetailRiskController : AuthorizeApiController<T_HM_LICENSE_ANALYSIS_DETAIL_RISK>
    {
        #region 重载方法
        /// <summary>
        /// 查询实体列表信息，动态条件、动态排序。
        /// </summary>
        [HttpPost("Entities")]
        public JsonActionResult<IEnumerable<T_HM_LICENSE_ANALYSIS_DETAIL_RISK>> Entities([FromBody] KeywordFilter filter)
        {
            // Passes null as the first argument and the filter unchanged, leaving the list to
            // WitEntities.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 带排序查询实体列表信息，动态条件、不分页、带排序。
        /// </summary>
        [HttpPost("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_LICENSE_ANALYSIS_DETAIL_RISK>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Same inputs as Entities, sent to the ordered variant WitOrderEntities.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 分页查询实体，动态条件、带排序。
        /// </summary>
        [HttpPost("Paged")]
        public PagedActionResult<T_HM_LICENSE_ANALYSIS_DETAIL_RISK> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paging values ride in KeywordPageFilter, with no defaults or bounds applied here.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 分页查询实体，动态条件、带排序。
        /// </summary>
        [HttpPost("OrderPaged")]
        public PagedActionResult<T_HM_LICENSE_ANALYSIS_DETAIL_RISK> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Differs from Paged only in calling WitOrderPaged.
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 根据Id删除实体，物理删除。
        /// </summary>
        [HttpGet("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // On this GET the id binds from the query string; an absent value is forwarded as
            // null.
            return WitRealDelete(id);
        }


        /// <summary>
        /// 单条插入或者更新-更新。
        /// </summary>
        [HttpPost("Update")]
        public JsonActionResult<bool> Update([FromBody] T_HM_LICENSE_ANALYSIS_DETAIL_RISK entity)
        {
            // The deserialized entity is forwarded unchanged, and WitUpdate picks between insert
            // and update.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量插入或者更新。
        /// </summary>
        [HttpPost("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_LICENSE_ANALYSIS_DETAIL_RISK> entity)
        {
            // If the body is null, the ?. operator passes null on instead of throwing; only Data
            // is used.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 根据Id批量删除实体，物理删除。
        /// </summary>
        [HttpGet("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The single ids value is handed whole to WitRealBatchDelete for parsing.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 获取单条记录。
        /// </summary>
        [HttpPost("Get")]
        public JsonActionResult<T_HM_LICENSE_ANALYSIS_DETAIL_RISK> Get([FromBody] KeywordFilter filter)
        {
            // POST carries a KeywordFilter body to pick one record, with null in the first
            // argument as elsewhere.
            return WitEntity(null, filter);
        }
        #endregion
    }
}
