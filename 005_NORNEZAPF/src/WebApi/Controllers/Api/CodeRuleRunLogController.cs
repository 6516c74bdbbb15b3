/*
 * Exposes T_PF_CODE_RULE_RUN_LOG records over HTTP under api/PF/CodeRuleRunLog. Each action is a
 * one-line pass-through to a helper inherited from AuthorizeApiController<T_PF_CODE_RULE_RUN_LOG>.
 * The class route and each action route combine, so Paged answers at api/PF/CodeRuleRunLog/Paged.
 * Query actions and Get read a filter from the JSON body, while Delete and BatchDelete are GET
 * requests that take plain strings.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;

namespace NORNEZA.PF.WebApi.Controllers.Api
{
    /// <summary>
    /// 规则运行日志
    /// </summary>
    [Route("api/PF/CodeRuleRunLog")]
    public class CodeRuleRunLogController : AuthorizeApiController<T_PF_CODE_RULE_RUN_LOG>
    {
        #region 查询数据

        /// <summary>
        /// The four query actions differ only in which base helper they call: ordered or not, and
        /// full list or page. Each passes null as the first argument and hands the body filter on
        /// unchanged.
        /// </summary>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_PF_CODE_RULE_RUN_LOG>> Entities([FromBody] KeywordFilter filter)
        {
            return this.WitEntities(null, filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_PF_CODE_RULE_RUN_LOG>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return this.WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_PF_CODE_RULE_RUN_LOG> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return this.WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_PF_CODE_RULE_RUN_LOG> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return this.WitOrderPaged(null, pageFilter);
        }

        #endregion

        #region 异动数据

        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(String id)
        {
            return this.WitRealDelete(id);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_PF_CODE_RULE_RUN_LOG entity)
        {
            return this.WitUpdate(entity);
        }

        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_PF_CODE_RULE_RUN_LOG> entity)
        {
            // When the body is null, entity?.Data gives null here instead of throwing, so
            // WitBantchUpdate receives null. Otherwise only the Data member of the wrapper is
            // passed on.
            return this.WitBantchUpdate(entity?.Data);
        }

        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(String ids)
        {
            // The ids string goes to WitRealBatchDelete untouched, and this controller does no
            // splitting or parsing of it.
            return this.WitRealBatchDelete(ids);
        }

        #endregion

        #region 公开数据

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_PF_CODE_RULE_RUN_LOG> Get([FromBody] KeywordFilter filter)
        {
            return this.WitEntity(null, filter);
        }

        #endregion
    }
}
