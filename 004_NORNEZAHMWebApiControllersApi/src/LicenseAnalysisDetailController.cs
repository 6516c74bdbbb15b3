/*
 * Serves HTTP endpoints under api/HM/LicenseAnalysisDetail for T_HM_LICENSE_ANALYSIS_DETAIL. Each
 * action makes one call to an inherited Wit* method of AuthorizeApiController, which is closed
 * over this entity. Request input is bound by ASP.NET Core and forwarded unchanged. The class
 * keeps no state, so its actions are independent of each other.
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
    /// 行政许可风险分析用的作业活动辨识VIEWAPI
    /// </summary>
    [Route("api/HM/LicenseAnalysisDetail")]
    public class LicenseAnalysisDetailController : AuthorizeApiController<T_HM_LICENSE_ANALYSIS_DETAIL>
    {
        #region 重载方法
        /// <summary>
        /// 查询实体列表信息，动态条件、动态排序。
        /// </summary>
        [HttpPost("Entities")]
        public JsonActionResult<IEnumerable<T_HM_LICENSE_ANALYSIS_DETAIL>> Entities([FromBody] KeywordFilter filter)
        {
            // Null fills the first parameter, and the filter is forwarded untouched to
            // WitEntities.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 带排序查询实体列表信息，动态条件、不分页、带排序。
        /// </summary>
        [HttpPost("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_LICENSE_ANALYSIS_DETAIL>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Mirrors Entities but calls the ordered method WitOrderEntities.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 分页查询实体，动态条件、带排序。
        /// </summary>
        [HttpPost("Paged")]
        public PagedActionResult<T_HM_LICENSE_ANALYSIS_DETAIL> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Page settings come inside KeywordPageFilter, and this action applies no limits.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 分页查询实体，动态条件、带排序。
        /// </summary>
        [HttpPost("OrderPaged")]
        public PagedActionResult<T_HM_LICENSE_ANALYSIS_DETAIL> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // The only change from Paged is the target, WitOrderPaged.
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 根据Id删除实体，物理删除。
        /// </summary>
        [HttpGet("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // A simple string on a GET action binds from the query string; a missing id arrives as
            // null.
            return WitRealDelete(id);
        }


        /// <summary>
        /// 单条插入或者更新-更新。
        /// </summary>
        [HttpPost("Update")]
        public JsonActionResult<bool> Update([FromBody] T_HM_LICENSE_ANALYSIS_DETAIL entity)
        {
            // The body entity is handed to WitUpdate, which decides whether to insert or update.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量插入或者更新。
        /// </summary>
        [HttpPost("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_LICENSE_ANALYSIS_DETAIL> entity)
        {
            // Through ?., a missing body passes null to WitBantchUpdate rather than failing here.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 根据Id批量删除实体，物理删除。
        /// </summary>
        [HttpGet("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The ids come as one query value, and WitRealBatchDelete breaks it apart.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 获取单条记录。
        /// </summary>
        [HttpPost("Get")]
        public JsonActionResult<T_HM_LICENSE_ANALYSIS_DETAIL> Get([FromBody] KeywordFilter filter)
        {
            // A POSTed KeywordFilter chooses the record, and null again goes in the first
            // argument.
            return WitEntity(null, filter);
        }
        #endregion
    }
}
