/*
 * Exposes query, paging, update, delete and fetch endpoints for printer records. Each action
 * forwards in one line to an inherited Wit* helper. Query actions pass a null predicate, so
 * filtering, sorting and paging come only from the request body and the AuthorizeApiController
 * base. Deletes go through WitDelete and WitBatchDelete, not the Real variants the organization
 * controller uses.
 */
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Utility;
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;

namespace NORNEZA.FM.WebApi.Controllers.Api.FM
{
    /// <summary>
    /// 打印机接口
    /// </summary>
    [Route("api/FM/Printer")]
    public class PrinterController : AuthorizeApiController<T_FM_PRINTER>
    {
        /// <summary>
        /// A null predicate adds no condition beyond the filter's own rules.
        /// </summary>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_PRINTER>> Entities([FromBody] KeywordFilter filter)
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
        public JsonActionResult<IEnumerable<T_FM_PRINTER>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// Same as OrderPaged except that it calls the unordered WitPaged helper.
        /// </summary>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FM_PRINTER> Paged([FromBody] KeywordPageFilter pageFilter)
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
        public PagedActionResult<T_FM_PRINTER> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// The id comes from the query string as text and is handed to WitDelete as is.
        /// </summary>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return base.WitDelete(id);
        }

        /// <summary>
        /// The posted entity is handed whole to WitUpdate, with no printer-specific checks here.
        /// </summary>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_PRINTER entity)
        {
            return WitUpdate(entity);
        }

        /// <summary>
        /// ids is passed as one unsplit string, so its separator format is whatever WitBatchDelete
        /// expects.
        /// </summary>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return base.WitBatchDelete(ids);
        }

        /// <summary>
        /// Returns a single printer chosen only by the posted filter, with no organization rule
        /// cleared, unlike the organization controller's Get.
        /// </summary>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FM_PRINTER> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }
    }
}
