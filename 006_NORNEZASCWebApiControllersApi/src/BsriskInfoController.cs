/*
 * Maps HTTP requests for T_BI_BSRISK_INFO onto the generic data helpers of AuthorizeApiController,
 * under the prefix api/BI/BsriskInfo. The actions bind a filter, an entity, a batch model or an id
 * string and return the inherited helper's result directly, with no state kept between calls. POST
 * requests carry JSON bodies, while GET requests carry the delete ids.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.BI;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    /// <summary>
    /// Combined with each Route(nameof(...)), this yields paths such as
    /// api/BI/BsriskInfo/OrderPaged, so the method name is part of the public URL.
    /// </summary>
    [Route("api/BI/BsriskInfo")]
	public class BsriskInfoController : AuthorizeApiController<T_BI_BSRISK_INFO>
	{

        [HttpPost]
        [Route(nameof(Entities))]
        public JsonActionResult<IEnumerable<T_BI_BSRISK_INFO>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }


        [HttpPost]
        [Route(nameof(OrderEntities))]
        public JsonActionResult<IEnumerable<T_BI_BSRISK_INFO>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route(nameof(Paged))]
        public PagedActionResult<T_BI_BSRISK_INFO> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route(nameof(OrderPaged))]
        public PagedActionResult<T_BI_BSRISK_INFO> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }
        #region CRUD操作
        [HttpGet]
        [Route(nameof(Delete))]
        public JsonActionResult<bool> Delete(string id)
        {
            return WitRealDelete(id);
        }
        [HttpPost]
        [Route(nameof(Update))]
        public JsonActionResult<bool> Update([FromBody] T_BI_BSRISK_INFO entity)
        {
            // The entity is bound from the JSON body and passed to WitUpdate without any check
            // here; its handling is left to that helper.
            return WitUpdate(entity);
        }
        [HttpPost]
        [Route(nameof(BatchUpdate))]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_BI_BSRISK_INFO> entity)
        {
            return WitBantchUpdate(entity.Data);
        }

        [HttpGet]
        [Route(nameof(BatchDelete))]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The id list stays one unsplit string at this level.
            return WitRealBatchDelete(ids);
        }

        [HttpPost]
        [Route(nameof(Get))]
        public JsonActionResult<T_BI_BSRISK_INFO> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }
        #endregion CRUD操作
    }
}
