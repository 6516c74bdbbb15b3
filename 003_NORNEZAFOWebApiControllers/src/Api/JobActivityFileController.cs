/*
 * Offers HTTP endpoints for T_FO_JOB_ACTIVITY_FILE records, and every action delegates its bound
 * input to a same-purpose helper inherited from AuthorizeApiController. Query actions read a
 * keyword or page filter from the JSON body and supply null as the helper's first argument. Update
 * actions read an entity or a batch model from the body. Delete actions read ids from the query
 * string of a GET request. The class keeps no fields, so the actions may be called in any order.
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
    /// This prefix is shared by all actions; BatchDelete, for example, is reached at GET
    /// api/FO/JobActivityFile/BatchDelete.
    /// </summary>
    [Route("api/FO/JobActivityFile")]
    public class JobActivityFileController : AuthorizeApiController<T_FO_JOB_ACTIVITY_FILE>
    {

		#region 基础的操作

		/// <summary>
		/// 获取实体集合（great操作人,modifier操作人关联）
		/// </summary>
		/// <param name="filter">根据AddTime字段进行关键字查询,根据addTime字段进行排序</param>
		/// <returns></returns>
		[HttpPost, Route("Entities")]
		public JsonActionResult<IEnumerable<T_FO_JOB_ACTIVITY_FILE>> Entities([FromBody] KeywordFilter filter)
		{
			// The filter bound from the body is forwarded without any check in this method.
			return WitEntities(null, filter); 
		}


		/// <summary>
		///  获取排序实体集（great操作人,modifier操作人关联）
		/// </summary>
		/// <param name="filter">根据AddTime字段进行关键字查询,根据addTime字段进行排序</param>
		/// <returns></returns>
		[HttpPost, Route("OrderEntities")]
		public JsonActionResult<IEnumerable<T_FO_JOB_ACTIVITY_FILE>> OrderEntities([FromBody] KeywordFilter filter)
		{
			// This is the same as Entities except for the ordered helper it calls.
			return WitOrderEntities(null, filter);
		}

		/// <summary>
		/// 分页（great操作人,modifier操作人关联）
		/// </summary>
		/// <param name="pageFilter">根据AddTime字段进行关键字查询,根据addTime字段进行排序</param>
		/// <returns></returns>
		[HttpPost, Route("Paged")]
		public PagedActionResult<T_FO_JOB_ACTIVITY_FILE> Paged([FromBody] KeywordPageFilter pageFilter)
		{
			// The page filter is read from the body, and the result comes back as
			// PagedActionResult unchanged.
			return WitPaged(null, pageFilter); 
		}


		/// <summary>
		/// 排序分页（great操作人,modifier操作人关联）
		/// </summary>
		/// <param name="pageFilter">根据AddTime字段进行关键字查询,根据addTime字段进行排序</param>
		/// <returns></returns>
		[HttpPost, Route("OrderPaged")]
		public PagedActionResult<T_FO_JOB_ACTIVITY_FILE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
		{
			// This is the ordered variant of Paged.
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
			// Because the action is GET, id binds from the query, for example Delete?id=abc, and
			// is passed on without an empty check.
			return WitRealDelete(id);
		}

		/// <summary>
		/// 编辑
		/// </summary>
		/// <param name="entity">实体信息</param>
		/// <returns></returns>
		[HttpPost, Route("Update")]
		public JsonActionResult<bool> Update([FromBody]T_FO_JOB_ACTIVITY_FILE entity)
		{
			// The entity is read whole from the body, with no validation added here.
			return WitUpdate(entity);
		}

		/// <summary>
		/// 批量更新
		/// </summary>
		/// <param name="entity"></param>
		/// <returns></returns>
		[HttpPost, Route("BatchUpdate")]
		public JsonActionResult<bool> BatchUpdate([FromBody]BatchUpdateModel<T_FO_JOB_ACTIVITY_FILE> entity)
		{
			// The ?. operator sends null to WitBantchUpdate when the model is missing, so nothing
			// throws here; only Data is passed.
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
			// ids is forwarded as a single unsplit query-string value.
			return WitRealBatchDelete(ids);
		}



		/// <summary>
		/// 获取实体（great操作人,modifier操作人关联）
		/// </summary>
		/// <param name="filter"></param>
		/// <returns></returns>
		[HttpPost, Route("Get")]
		public JsonActionResult<T_FO_JOB_ACTIVITY_FILE> Get([FromBody] KeywordFilter filter)
		{
			// This shares Entities' body filter but returns a single record.
			return WitEntity(null, filter);
		}

		#endregion
    }
}
