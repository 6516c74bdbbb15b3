/*
 * Exposes HTTP endpoints for T_BI_ACTIVE_USER_RECORD rows under api/BI/ActiveUserRecord. Each
 * action only binds the request and returns what an inherited Wit helper of AuthorizeApiController
 * produces, so querying, ordering, paging and writing all happen in the base class and the
 * controller keeps no state. Read and update actions take JSON bodies over POST, while the two
 * delete actions use GET with their ids in the query string.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.BI;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    /// <summary>
    /// Class-level prefix: each action's Route(nameof(...)) appends the method name, so renaming a
    /// method changes its URL. For example, Paged is reached as POST api/BI/ActiveUserRecord/Paged.
    /// </summary>
    [Route("api/BI/ActiveUserRecord")]
	public class ActiveUserRecordController : AuthorizeApiController<T_BI_ACTIVE_USER_RECORD>
	{

        [HttpPost]
        [Route(nameof(Entities))]
        public JsonActionResult<IEnumerable<T_BI_ACTIVE_USER_RECORD>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }


        [HttpPost]
        [Route(nameof(OrderEntities))]
        public JsonActionResult<IEnumerable<T_BI_ACTIVE_USER_RECORD>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route(nameof(Paged))]
        public PagedActionResult<T_BI_ACTIVE_USER_RECORD> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route(nameof(OrderPaged))]
        public PagedActionResult<T_BI_ACTIVE_USER_RECORD> OrderPaged([FromBody] KeywordPageFilter pageFilter)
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
        public JsonActionResult<bool> Update([FromBody] T_BI_ACTIVE_USER_RECORD entity)
        {
            return WitUpdate(entity);
        }
        [HttpPost]
        [Route(nameof(BatchUpdate))]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_BI_ACTIVE_USER_RECORD> entity)
        {
            // Only the Data member of the wrapper is handed on; any other members of
            // BatchUpdateModel are not read by this action.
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
        public JsonActionResult<T_BI_ACTIVE_USER_RECORD> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }
        #endregion CRUD操作
    }
}
