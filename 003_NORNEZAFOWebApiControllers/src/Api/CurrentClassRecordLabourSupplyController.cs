/*
 * Serves HTTP endpoints for T_FO_CURRENT_CLASS_RECORD_LABOUR_SUPPLY records. Every action is a
 * thin pass-through: it binds request data and returns the result of a same-purpose helper
 * inherited from AuthorizeApiController. Queries receive a keyword or page filter from the JSON
 * body, with null given as the helper's first argument. Updates receive an entity or a batch model
 * from the body. Deletes receive ids from the GET query string. No fields are declared here, so
 * the actions can be called in any order.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using System.Collections.Generic;
using NORNEZA.Infrastructure.Api;
using Autofac;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.FO;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;


namespace NORNEZA.FO.WebApi.Controllers.Api
{
    /// <summary>
    /// All action routes hang off this prefix; for example, Paged is reached at POST
    /// api/FO/CurrentClassRecordLabourSupply/Paged.
    /// </summary>
    [Route("api/FO/CurrentClassRecordLabourSupply")]
    public class CurrentClassRecordLabourSupplyController : AuthorizeApiController<T_FO_CURRENT_CLASS_RECORD_LABOUR_SUPPLY>
    {

		#region 基础的操作

		/// <summary>
		/// 获取实体集合（great操作人,modifier操作人关联）
		/// </summary>
		/// <param name="filter">根据AddTime字段进行关键字查询,根据addTime字段进行排序</param>
		/// <returns></returns>
		[HttpPost, Route("Entities")]
		public JsonActionResult<IEnumerable<T_FO_CURRENT_CLASS_RECORD_LABOUR_SUPPLY>> Entities([FromBody] KeywordFilter filter)
		{
			// The body-bound filter goes straight to the base helper, with no null check in
			// between.
			return WitEntities(null, filter); 
		}


		/// <summary>
		///  获取排序实体集（great操作人,modifier操作人关联）
		/// </summary>
		/// <param name="filter">根据AddTime字段进行关键字查询,根据addTime字段进行排序</param>
		/// <returns></returns>
		[HttpPost, Route("OrderEntities")]
		public JsonActionResult<IEnumerable<T_FO_CURRENT_CLASS_RECORD_LABOUR_SUPPLY>> OrderEntities([FromBody] KeywordFilter filter)
		{
			// This mirrors Entities, but it calls the ordered helper instead.
			return WitOrderEntities(null, filter);
		}

		/// <summary>
		/// 分页（great操作人,modifier操作人关联）
		/// </summary>
		/// <param name="pageFilter">根据AddTime字段进行关键字查询,根据addTime字段进行排序</param>
		/// <returns></returns>
		[HttpPost, Route("Paged")]
		public PagedActionResult<T_FO_CURRENT_CLASS_RECORD_LABOUR_SUPPLY> Paged([FromBody] KeywordPageFilter pageFilter)
		{
			// KeywordPageFilter carries the paging input, and the helper's PagedActionResult is
			// passed back untouched.
			return WitPaged(null, pageFilter); 
		}


		/// <summary>
		/// 排序分页（great操作人,modifier操作人关联）
		/// </summary>
		/// <param name="pageFilter">根据AddTime字段进行关键字查询,根据addTime字段进行排序</param>
		/// <returns></returns>
		[HttpPost, Route("OrderPaged")]
		public PagedActionResult<T_FO_CURRENT_CLASS_RECORD_LABOUR_SUPPLY> OrderPaged([FromBody] KeywordPageFilter pageFilter)
		{
			// This is the ordered version of Paged, and nothing else differs.
			return WitOrderPaged(null, pageFilter);
		}

		/// <summary>
		/// 删除（真删）
		/// </summary>
		/// <param name="id">id</param>
		/// <returns></returns>
		[HttpGet, Route("Delete")]
		public JsonActionResult<bool> Delete(string id)
		{
			// Since the verb is GET, id binds from the query string, for example Delete?id=abc;
			// empty or absent values are not rejected here.
			return WitRealDelete(id);
		}

		/// <summary>
		/// 编辑
		/// </summary>
		/// <param name="entity">实体信息</param>
		/// <returns></returns>
		[HttpPost, Route("Update")]
		public JsonActionResult<bool> Update([FromBody]T_FO_CURRENT_CLASS_RECORD_LABOUR_SUPPLY entity)
		{
			// The entity is deserialized from the body and forwarded without checks in this
			// controller.
			return WitUpdate(entity);
		}

		/// <summary>
		/// 批量更新
		/// </summary>
		/// <param name="entity"></param>
		/// <returns></returns>
		[HttpPost, Route("BatchUpdate")]
		public JsonActionResult<bool> BatchUpdate([FromBody]BatchUpdateModel<T_FO_CURRENT_CLASS_RECORD_LABOUR_SUPPLY> entity)
		{
			// The null-conditional operator turns a null model into a null argument for
			// WitBantchUpdate instead of an exception here; only Data is sent on.
			return WitBantchUpdate(entity?.Data);
		}

		/// <summary>
		/// 指量删除
		/// </summary>
		/// <param name="ids">id串</param>
		/// <returns></returns>
		[HttpGet, Route("BatchDelete")]
		public JsonActionResult<bool> BatchDelete(string ids)
		{
			// ids arrives as a single query-string value and is not split or checked before
			// forwarding.
			return WitRealBatchDelete(ids);
		}



		/// <summary>
		/// 获取实体（great操作人,modifier操作人关联）
		/// </summary>
		/// <param name="filter"></param>
		/// <returns></returns>
		[HttpPost, Route("Get")]
		public JsonActionResult<T_FO_CURRENT_CLASS_RECORD_LABOUR_SUPPLY> Get([FromBody] KeywordFilter filter)
		{
			// This uses the same filter binding as Entities, but the return type is one record,
			// not a list.
			return WitEntity(null, filter);
		}

		#endregion
    }
}
