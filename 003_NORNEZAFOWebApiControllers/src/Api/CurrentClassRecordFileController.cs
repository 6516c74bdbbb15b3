/*
 * Exposes HTTP endpoints for T_FO_CURRENT_CLASS_RECORD_FILE records, and each action does no work
 * of its own beyond binding the request and handing it to a matching helper inherited from
 * AuthorizeApiController. The read actions take a keyword filter from the JSON body and pass null
 * as the helper's first argument. The write actions take an entity or a batch model from the body.
 * The delete actions take ids from the query string of a GET request. The class declares no
 * fields, so the actions need no set order between calls.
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
    /// Every action route is appended to this prefix, so Entities answers POST
    /// api/FO/CurrentClassRecordFile/Entities; editing it moves all endpoints together.
    /// </summary>
    [Route("api/FO/CurrentClassRecordFile")]
    public class CurrentClassRecordFileController : AuthorizeApiController<T_FO_CURRENT_CLASS_RECORD_FILE>
    {

		#region 基础的操作

		/// <summary>
		/// 获取实体集合（great操作人,modifier操作人关联）
		/// </summary>
		/// <param name="filter">根据AddTime字段进行关键字查询,根据addTime字段进行排序</param>
		/// <returns></returns>
		[HttpPost, Route("Entities")]
		public JsonActionResult<IEnumerable<T_FO_CURRENT_CLASS_RECORD_FILE>> Entities([FromBody] KeywordFilter filter)
		{
			// The filter is bound from the request body and forwarded unchecked, so a missing body
			// reaches the base helper as whatever the binder produced.
			return WitEntities(null, filter); 
		}


		/// <summary>
		///  获取排序实体集（great操作人,modifier操作人关联）
		/// </summary>
		/// <param name="filter">根据AddTime字段进行关键字查询,根据addTime字段进行排序</param>
		/// <returns></returns>
		[HttpPost, Route("OrderEntities")]
		public JsonActionResult<IEnumerable<T_FO_CURRENT_CLASS_RECORD_FILE>> OrderEntities([FromBody] KeywordFilter filter)
		{
			// The call has the same shape as Entities; the only difference is which base helper
			// runs.
			return WitOrderEntities(null, filter);
		}

		/// <summary>
		/// 分页（great操作人,modifier操作人关联）
		/// </summary>
		/// <param name="pageFilter">根据AddTime字段进行关键字查询,根据addTime字段进行排序</param>
		/// <returns></returns>
		[HttpPost, Route("Paged")]
		public PagedActionResult<T_FO_CURRENT_CLASS_RECORD_FILE> Paged([FromBody] KeywordPageFilter pageFilter)
		{
			// The page filter comes from the body, and the helper's PagedActionResult is returned
			// unchanged.
			return WitPaged(null, pageFilter); 
		}


		/// <summary>
		/// 排序分页（great操作人,modifier操作人关联）
		/// </summary>
		/// <param name="pageFilter">根据AddTime字段进行关键字查询,根据addTime字段进行排序</param>
		/// <returns></returns>
		[HttpPost, Route("OrderPaged")]
		public PagedActionResult<T_FO_CURRENT_CLASS_RECORD_FILE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
		{
			// This is the ordered counterpart of Paged, with identical binding and return type.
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
			// The action is bound to GET, so id is read from the query string, for example
			// Delete?id=abc, and passed on with no empty check here.
			return WitRealDelete(id);
		}

		/// <summary>
		/// 编辑
		/// </summary>
		/// <param name="entity">实体信息</param>
		/// <returns></returns>
		[HttpPost, Route("Update")]
		public JsonActionResult<bool> Update([FromBody]T_FO_CURRENT_CLASS_RECORD_FILE entity)
		{
			// The whole entity is read from the body, and this action adds no validation before
			// the update.
			return WitUpdate(entity);
		}

		/// <summary>
		/// 批量更新
		/// </summary>
		/// <param name="entity"></param>
		/// <returns></returns>
		[HttpPost, Route("BatchUpdate")]
		public JsonActionResult<bool> BatchUpdate([FromBody]BatchUpdateModel<T_FO_CURRENT_CLASS_RECORD_FILE> entity)
		{
			// Because of ?., a null batch model passes null to WitBantchUpdate instead of throwing
			// here; only the model's Data member is forwarded.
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
			// ids is taken from the query as one unsplit string and forwarded as is.
			return WitRealBatchDelete(ids);
		}



		/// <summary>
		/// 获取实体（great操作人,modifier操作人关联）
		/// </summary>
		/// <param name="filter"></param>
		/// <returns></returns>
		[HttpPost, Route("Get")]
		public JsonActionResult<T_FO_CURRENT_CLASS_RECORD_FILE> Get([FromBody] KeywordFilter filter)
		{
			// Like Entities, this reads a KeywordFilter from the body, but it returns a single
			// entity instead of a collection.
			return WitEntity(null, filter);
		}

		#endregion
    }
}
