/*
 * Publishes HTTP endpoints for T_FO_JOB_ACTIVITY_DETAIL records, where each action only binds its
 * input and returns the matching helper result inherited from AuthorizeApiController. Reads take a
 * keyword or page filter from the JSON body, with null as the helper's first argument. Writes take
 * an entity or a batch model from the body. Deletes take ids from a GET query string. No fields
 * are declared, so calls carry no ordering requirement.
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
    /// Each action route extends this prefix, so OrderPaged is reached at POST
    /// api/FO/JobActivityDetail/OrderPaged.
    /// </summary>
    [Route("api/FO/JobActivityDetail")]
    public class JobActivityDetailController : AuthorizeApiController<T_FO_JOB_ACTIVITY_DETAIL>
    {

		#region 基础的操作

		/// <summary>
		/// 获取实体集合（great操作人,modifier操作人关联）
		/// </summary>
		/// <param name="filter">根据AddTime字段进行关键字查询,根据addTime字段进行排序</param>
		/// <returns></returns>
		[HttpPost, Route("Entities")]
		public JsonActionResult<IEnumerable<T_FO_JOB_ACTIVITY_DETAIL>> Entities([FromBody] KeywordFilter filter)
		{
			// The body filter is handed to the base helper with no local checks.
			return WitEntities(null, filter); 
		}


		/// <summary>
		///  获取排序实体集（great操作人,modifier操作人关联）
		/// </summary>
		/// <param name="filter">根据AddTime字段进行关键字查询,根据addTime字段进行排序</param>
		/// <returns></returns>
		[HttpPost, Route("OrderEntities")]
		public JsonActionResult<IEnumerable<T_FO_JOB_ACTIVITY_DETAIL>> OrderEntities([FromBody] KeywordFilter filter)
		{
			// This behaves like Entities, except that it calls the ordered helper.
			return WitOrderEntities(null, filter);
		}

		/// <summary>
		/// 分页（great操作人,modifier操作人关联）
		/// </summary>
		/// <param name="pageFilter">根据AddTime字段进行关键字查询,根据addTime字段进行排序</param>
		/// <returns></returns>
		[HttpPost, Route("Paged")]
		public PagedActionResult<T_FO_JOB_ACTIVITY_DETAIL> Paged([FromBody] KeywordPageFilter pageFilter)
		{
			// Paging input comes from the body, and the PagedActionResult is returned unchanged.
			return WitPaged(null, pageFilter); 
		}


		/// <summary>
		/// 排序分页（great操作人,modifier操作人关联）
		/// </summary>
		/// <param name="pageFilter">根据AddTime字段进行关键字查询,根据addTime字段进行排序</param>
		/// <returns></returns>
		[HttpPost, Route("OrderPaged")]
		public PagedActionResult<T_FO_JOB_ACTIVITY_DETAIL> OrderPaged([FromBody] KeywordPageFilter pageFilter)
		{
			// This is the ordered counterpart of Paged.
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
			// Bound to GET, id is read from the query, for example Delete?id=abc, and forwarded
			// without an empty check.
			return WitRealDelete(id);
		}

		/// <summary>
		/// 编辑
		/// </summary>
		/// <param name="entity">实体信息</param>
		/// <returns></returns>
		[HttpPost, Route("Update")]
		public JsonActionResult<bool> Update([FromBody]T_FO_JOB_ACTIVITY_DETAIL entity)
		{
			// The body entity goes straight to the update helper with no validation here.
			return WitUpdate(entity);
		}

		/// <summary>
		/// 批量更新
		/// </summary>
		/// <param name="entity"></param>
		/// <returns></returns>
		[HttpPost, Route("BatchUpdate")]
		public JsonActionResult<bool> BatchUpdate([FromBody]BatchUpdateModel<T_FO_JOB_ACTIVITY_DETAIL> entity)
		{
			// With ?., a null batch model becomes a null argument rather than an exception here;
			// only Data is forwarded.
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
			// ids is read as one query-string value and passed on unsplit.
			return WitRealBatchDelete(ids);
		}



		/// <summary>
		/// 获取实体（great操作人,modifier操作人关联）
		/// </summary>
		/// <param name="filter"></param>
		/// <returns></returns>
		[HttpPost, Route("Get")]
		public JsonActionResult<T_FO_JOB_ACTIVITY_DETAIL> Get([FromBody] KeywordFilter filter)
		{
			// This binds the same filter as Entities but returns one record instead of a
			// collection.
			return WitEntity(null, filter);
		}

		#endregion
    }
}
