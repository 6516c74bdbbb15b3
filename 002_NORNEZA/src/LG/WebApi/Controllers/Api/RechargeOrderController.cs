/*
 * Serves T_OP_RECHARGE_ORDER records over HTTP under api/OP/RechargeOrder, with each action's
 * route appended to that prefix. Each action only binds its request data and hands it to an
 * inherited Wit method of AuthorizeApiController, whose result it returns. The controller keeps no
 * fields, so no state is shared between calls here.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.BaseData.Domain.Entities.OP;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.LG.WebApi.Controllers.Api
{
	/// <summary>
	///充值订单表-T_OP_RECHARGE_ORDER控制器
	/// </summary>
	[Route("api/OP/RechargeOrder")]
    public class RechargeOrderController : AuthorizeApiController<T_OP_RECHARGE_ORDER>
    {
       [HttpPost]
		[Route("Entities")]
		public JsonActionResult<System.Collections.Generic.IEnumerable<T_OP_RECHARGE_ORDER>> Entities([FromBody] KeywordFilter filter)
		{
			 return  WitEntities(null, filter);
		}

		/// <summary>
		/// Takes the same KeywordFilter body as Entities but sends it to WitOrderEntities with a
		/// null first argument, and returns that result unchanged.
		/// </summary>
		[HttpPost]
		[Route("OrderEntities")]
		public JsonActionResult<System.Collections.Generic.IEnumerable<T_OP_RECHARGE_ORDER>> OrderEntities([FromBody] KeywordFilter filter)
		{
			 return  WitOrderEntities(null, filter);
		}
		[HttpPost]
		[Route("Paged")]
		public PagedActionResult<T_OP_RECHARGE_ORDER> Paged([FromBody] KeywordPageFilter pageFilter)
		{
			 return  WitPaged(null, pageFilter);
		}

		[HttpPost]
		[Route("OrderPaged")]
		public PagedActionResult<T_OP_RECHARGE_ORDER> OrderPaged([FromBody] KeywordPageFilter pageFilter)
		{
			 return  WitOrderPaged(null, pageFilter);
		}

		[HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
			return WitRealDelete(id);
        }

        /// <summary>
        /// The whole T_OP_RECHARGE_ORDER is bound from the JSON body and forwarded to WitUpdate,
        /// and the bool that WitUpdate returns is sent back.
        /// </summary>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody]T_OP_RECHARGE_ORDER entity)
        {
            return WitUpdate(entity);
        }

        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_OP_RECHARGE_ORDER> entity)
        {
			return WitBantchUpdate(entity?.Data);
        }

        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // All ids arrive as one query-string value and are passed unparsed, as a single
            // string, to WitRealBatchDelete.
            return WitRealBatchDelete(ids);
        }

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_OP_RECHARGE_ORDER> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }  
    }
}
