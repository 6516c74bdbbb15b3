/*
 * Exposes query, paging, update, delete and fetch endpoints for print task records, mirroring the
 * printer controller action for action. The base class here is NORNEZAApiController rather than
 * AuthorizeApiController. Each action forwards in one line to an inherited Wit* helper with a null
 * predicate, so results depend only on the posted filter and base behaviour.
 */
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;

namespace NORNEZA.FM.WebApi.Controllers.Api.FM
{
    /// <summary>
    /// 打印任务接口
    /// </summary>
    [Route("api/FM/PrinterTask")]
    public class PrinterTaskController : NORNEZAApiController<T_FM_PRINTER_TASK>
    {
        /// <summary>
        /// A null predicate means the filter's rules alone select the tasks.
        /// </summary>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_PRINTER_TASK>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 排序查询
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_PRINTER_TASK>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// This is the unordered paged variant. OrderPaged below calls WitOrderPaged with the same
        /// null predicate.
        /// </summary>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FM_PRINTER_TASK> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 排序分页查询
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FM_PRINTER_TASK> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// Uses WitDelete, the same helper as the printer controller, taking id from the query
        /// string.
        /// </summary>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return base.WitDelete(id);
        }

        /// <summary>
        /// The whole posted task goes to WitUpdate, with no field checks in this action.
        /// </summary>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_PRINTER_TASK entity)
        {
            return WitUpdate(entity);
        }

        /// <summary>
        /// The comma-or-other-separated ids text is not split here; WitBatchDelete receives the raw
        /// string.
        /// </summary>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return base.WitBatchDelete(ids);
        }

        /// <summary>
        /// Fetches one task selected by the posted filter, leaving OrgId and IgnoreOrgRule as the
        /// client sent them.
        /// </summary>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FM_PRINTER_TASK> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }
    }
}
