/*
 * Provides list, paged, single-item, update and delete endpoints for T_BI_BSCHECKTYPE_YEAR under
 * api/BI/BschecktypeYear. Each method is a one-line pass-through to a Wit helper inherited from
 * AuthorizeApiController, which does the querying and writing and decides the returned result. The
 * controller adds no checks of its own.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.BI;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    [Route("api/BI/BschecktypeYear")]
	public class BschecktypeYearController : AuthorizeApiController<T_BI_BSCHECKTYPE_YEAR>
	{

        [HttpPost]
        [Route(nameof(Entities))]
        public JsonActionResult<IEnumerable<T_BI_BSCHECKTYPE_YEAR>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }


        [HttpPost]
        [Route(nameof(OrderEntities))]
        public JsonActionResult<IEnumerable<T_BI_BSCHECKTYPE_YEAR>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route(nameof(Paged))]
        public PagedActionResult<T_BI_BSCHECKTYPE_YEAR> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paged and OrderPaged take a KeywordPageFilter instead of a KeywordFilter and return
            // a PagedActionResult instead of a JsonActionResult list.
            return WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route(nameof(OrderPaged))]
        public PagedActionResult<T_BI_BSCHECKTYPE_YEAR> OrderPaged([FromBody] KeywordPageFilter pageFilter)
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
        public JsonActionResult<bool> Update([FromBody] T_BI_BSCHECKTYPE_YEAR entity)
        {
            return WitUpdate(entity);
        }
        [HttpPost]
        [Route(nameof(BatchUpdate))]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_BI_BSCHECKTYPE_YEAR> entity)
        {
            return WitBantchUpdate(entity.Data);
        }

        [HttpGet]
        [Route(nameof(BatchDelete))]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // ids arrives as one string and is passed whole to WitRealBatchDelete; this action
            // does not split or check it.
            return WitRealBatchDelete(ids);
        }

        [HttpPost]
        [Route(nameof(Get))]
        public JsonActionResult<T_BI_BSCHECKTYPE_YEAR> Get([FromBody] KeywordFilter filter)
        {
            // Uses the same KeywordFilter as Entities but returns a single T_BI_BSCHECKTYPE_YEAR
            // instead of a collection.
            return WitEntity(null, filter);
        }
        #endregion CRUD操作
    }
}
