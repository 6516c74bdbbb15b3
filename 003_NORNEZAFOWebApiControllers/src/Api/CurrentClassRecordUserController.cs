/*
 * Provides HTTP endpoints for T_FO_CURRENT_CLASS_RECORD_USER records by delegating every action to
 * a matching helper inherited from AuthorizeApiController. Reads bind a keyword or page filter
 * from the JSON body and pass null as the helper's first argument. Updates bind an entity or a
 * batch model from the body. Deletions bind ids from the query string of a GET request. Because
 * the class holds no fields, no action depends on another having run first.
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
    /// This prefix applies to every action, so Get is served at POST
    /// api/FO/CurrentClassRecordUser/Get.
    /// </summary>
    [Route("api/FO/CurrentClassRecordUser")]
    public class CurrentClassRecordUserController : AuthorizeApiController<T_FO_CURRENT_CLASS_RECORD_USER>
    {

		#region 基础的操作

		/// <summary>
		/// 获取实体集合（great操作人,modifier操作人关联）
		/// </summary>
		/// <param name="filter">根据AddTime字段进行关键字查询,根据addTime字段进行排序</param>
		/// <returns></returns>
		[HttpPost, Route("Entities")]
		public JsonActionResult<IEnumerable<T_FO_CURRENT_CLASS_RECORD_USER>> Entities([FromBody] KeywordFilter filter)
		{
			// The filter from the body is forwarded as is; this method does no checking of its
			// own.
			return WitEntities(null, filter); 
		}


		/// <summary>
		///  获取排序实体集（great操作人,modifier操作人关联）
		/// </summary>
		/// <param name="filter">根据AddTime字段进行关键字查询,根据addTime字段进行排序</param>
		/// <returns></returns>
		[HttpPost, Route("OrderEntities")]
		public JsonActionResult<IEnumerable<T_FO_CURRENT_CLASS_RECORD_USER>> OrderEntities([FromBody] KeywordFilter filter)
		{
			// This matches Entities in binding and return type, and only the base helper it calls
			// differs.
			return WitOrderEntities(null, filter);
		}

		/// <summary>
		/// 分页（great操作人,modifier操作人关联）
		/// </summary>
		/// <param name="pageFilter">根据AddTime字段进行关键字查询,根据addTime字段进行排序</param>
		/// <returns></returns>
		[HttpPost, Route("Paged")]
		public PagedActionResult<T_FO_CURRENT_CLASS_RECORD_USER> Paged([FromBody] KeywordPageFilter pageFilter)
		{
			// The paging filter is bound from the body, and the base result is returned without
			// change.
			return WitPaged(null, pageFilter); 
		}


		/// <summary>
		/// 排序分页（great操作人,modifier操作人关联）
		/// </summary>
		/// <param name="pageFilter">根据AddTime字段进行关键字查询,根据addTime字段进行排序</param>
		/// <returns></returns>
		[HttpPost, Route("OrderPaged")]
		public PagedActionResult<T_FO_CURRENT_CLASS_RECORD_USER> OrderPaged([FromBody] KeywordPageFilter pageFilter)
		{
			// This is the ordered form of Paged.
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
			// With GET, id comes from the query, for example Delete?id=abc, and it is passed on
			// without an empty check.
			return WitRealDelete(id);
		}

		/// <summary>
		/// 编辑
		/// </summary>
		/// <param name="entity">实体信息</param>
		/// <returns></returns>
		[HttpPost, Route("Update")]
		public JsonActionResult<bool> Update([FromBody]T_FO_CURRENT_CLASS_RECORD_USER entity)
		{
			// The full entity is taken from the body; this action adds no validation of its own.
			return WitUpdate(entity);
		}

		/// <summary>
		/// 批量更新
		/// </summary>
		/// <param name="entity"></param>
		/// <returns></returns>
		[HttpPost, Route("BatchUpdate")]
		public JsonActionResult<bool> BatchUpdate([FromBody]BatchUpdateModel<T_FO_CURRENT_CLASS_RECORD_USER> entity)
		{
			// Using ?. means a missing model gives WitBantchUpdate a null instead of failing here;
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
			// The ids string is read from the query and forwarded unsplit.
			return WitRealBatchDelete(ids);
		}



		/// <summary>
		/// 获取实体（great操作人,modifier操作人关联）
		/// </summary>
		/// <param name="filter"></param>
		/// <returns></returns>
		[HttpPost, Route("Get")]
		public JsonActionResult<T_FO_CURRENT_CLASS_RECORD_USER> Get([FromBody] KeywordFilter filter)
		{
			// This takes the same body filter as Entities but yields a single record.
			return WitEntity(null, filter);
		}

		#endregion
    }
}
