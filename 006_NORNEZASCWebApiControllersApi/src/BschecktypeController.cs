/*
 * Serves T_BI_BSCHECKTYPE records through routes under api/BI/Bschecktype, with the same action
 * set as the other BI controllers. Every action forwards its bound input to an inherited helper
 * from AuthorizeApiController and returns that helper's result unchanged, so the controller holds
 * no state and needs no call order.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.BI;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    [Route("api/BI/Bschecktype")]
	public class BschecktypeController : AuthorizeApiController<T_BI_BSCHECKTYPE>
	{

        [HttpPost]
        [Route(nameof(Entities))]
        public JsonActionResult<IEnumerable<T_BI_BSCHECKTYPE>> Entities([FromBody] KeywordFilter filter)
        {
            // The helper's first argument is null in every read action here, so the posted
            // KeywordFilter is the only request input passed along.
            return WitEntities(null, filter);
        }


        [HttpPost]
        [Route(nameof(OrderEntities))]
        public JsonActionResult<IEnumerable<T_BI_BSCHECKTYPE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Differs from Entities only in calling WitOrderEntities, so any ordering comes from
            // that helper and not from this class.
            return WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route(nameof(Paged))]
        public PagedActionResult<T_BI_BSCHECKTYPE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route(nameof(OrderPaged))]
        public PagedActionResult<T_BI_BSCHECKTYPE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }
        #region CRUD操作
        /// <summary>
        /// The id parameter has no [FromBody], so it binds from the route or query string, e.g. GET
        /// api/BI/Bschecktype/Delete?id=abc.
        /// </summary>
        [HttpGet]
        [Route(nameof(Delete))]
        public JsonActionResult<bool> Delete(string id)
        {
            return WitRealDelete(id);
        }
        [HttpPost]
        [Route(nameof(Update))]
        public JsonActionResult<bool> Update([FromBody] T_BI_BSCHECKTYPE entity)
        {
            return WitUpdate(entity);
        }
        [HttpPost]
        [Route(nameof(BatchUpdate))]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_BI_BSCHECKTYPE> entity)
        {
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
        public JsonActionResult<T_BI_BSCHECKTYPE> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }
        #endregion CRUD操作
    }
}
