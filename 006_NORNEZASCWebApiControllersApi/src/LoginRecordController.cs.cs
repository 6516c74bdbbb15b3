/*
 * Publishes T_BI_LOGIN_RECORD data at api/BI/LoginRecord using the same pattern as the other BI
 * controllers. Every endpoint hands its bound input to a Wit helper inherited from
 * AuthorizeApiController and returns what that helper gives back. The controller has no fields, so
 * nothing is shared between requests here.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.BI;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    [Route("api/BI/LoginRecord")]
	public class LoginRecordController : AuthorizeApiController<T_BI_LOGIN_RECORD>
	{

        [HttpPost]
        [Route(nameof(Entities))]
        public JsonActionResult<IEnumerable<T_BI_LOGIN_RECORD>> Entities([FromBody] KeywordFilter filter)
        {
            // Entities returns a collection wrapped in a JsonActionResult, while Paged below
            // returns a PagedActionResult; both pass null as the helper's first argument.
            return WitEntities(null, filter);
        }


        [HttpPost]
        [Route(nameof(OrderEntities))]
        public JsonActionResult<IEnumerable<T_BI_LOGIN_RECORD>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route(nameof(Paged))]
        public PagedActionResult<T_BI_LOGIN_RECORD> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route(nameof(OrderPaged))]
        public PagedActionResult<T_BI_LOGIN_RECORD> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }
        #region CRUD操作
        [HttpGet]
        [Route(nameof(Delete))]
        public JsonActionResult<bool> Delete(string id)
        {
            // Delete and BatchDelete are reached with GET, e.g. GET
            // api/BI/LoginRecord/Delete?id=7, because their string parameters carry no [FromBody].
            return WitRealDelete(id);
        }
        [HttpPost]
        [Route(nameof(Update))]
        public JsonActionResult<bool> Update([FromBody] T_BI_LOGIN_RECORD entity)
        {
            return WitUpdate(entity);
        }
        [HttpPost]
        [Route(nameof(BatchUpdate))]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_BI_LOGIN_RECORD> entity)
        {
            // The request body is a BatchUpdateModel wrapper, and only its Data member is
            // forwarded.
            return WitBantchUpdate(entity.Data);
        }

        [HttpGet]
        [Route(nameof(BatchDelete))]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return WitRealBatchDelete(ids);
        }

        [HttpPost]
        [Route(nameof(Get))]
        public JsonActionResult<T_BI_LOGIN_RECORD> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }
        #endregion CRUD操作
    }
}
