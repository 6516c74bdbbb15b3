/*
 * Serves HTTP endpoints under api/SC/DocumentLibraryDetail for T_SC_DOCUMENT_LIBRARY_DETAIL
 * records. Each action binds its input from the request and passes it straight to a helper
 * inherited from AuthorizeApiController<T_SC_DOCUMENT_LIBRARY_DETAIL>. Reads and updates use POST
 * with a JSON body. Single and batch deletes use GET and read their keys from the query string.
 * The controller holds no state of its own and needs no call order, and each helper's return value
 * is sent back unchanged.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.SC.SC;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
	/// <summary>
	/// <para>DocumentLibraryDetail</para>
	/// <para>APT基础数据-文件库详情</para>
	/// </summary>
	[Route("api/SC/DocumentLibraryDetail")]
	public class DocumentLibraryDetailController : AuthorizeApiController<T_SC_DOCUMENT_LIBRARY_DETAIL>
	{
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns></returns>
        [HttpPost]
		[Route("Entities")]
		public JsonActionResult<IEnumerable<T_SC_DOCUMENT_LIBRARY_DETAIL>> Entities([FromBody]NORNEZA.Infrastructure.Core.KeywordFilter filter)
		{
			// Reached by POST to api/SC/DocumentLibraryDetail/Entities; the keyword filter is read
			// from the JSON body and passed by name to WitEntities.
			return WitEntities(filter: filter);
		}


		/// <summary>
		/// 获取有排序的列表
		/// </summary>
		/// <param name="filter">过滤器</param>
		/// <returns></returns>
		[HttpPost]
		[Route("OrderEntities")]
		public JsonActionResult<IEnumerable<T_SC_DOCUMENT_LIBRARY_DETAIL>> OrderEntities([FromBody] NORNEZA.Infrastructure.Core.KeywordFilter filter)
		{
			// Takes the same input as Entities and only the helper differs, so any ordering of the
			// result comes from WitOrderEntities.
			return WitOrderEntities(filter: filter);
		}


		/// <summary>
		/// 页码列表
		/// </summary>
		/// <param name="pageFilter">分页过滤器</param>
		/// <returns></returns>
		[HttpPost]
		[Route("Paged")]
		public PagedActionResult<T_SC_DOCUMENT_LIBRARY_DETAIL> Paged([FromBody] NORNEZA.Infrastructure.Core.KeywordPageFilter pageFilter)
		{
			// Returns a PagedActionResult rather than a JsonActionResult, and takes the paging
			// filter from the body to hand to WitPaged.
			return WitPaged(pageFilter: pageFilter);
		}


		/// <summary>
		/// 带排序的页吗列表
		/// </summary>
		/// <param name="pageFilter"></param>
		/// <returns></returns>
		[HttpPost]
		[Route("OrderPaged")]
		public PagedActionResult<T_SC_DOCUMENT_LIBRARY_DETAIL> OrderPaged([FromBody] NORNEZA.Infrastructure.Core.KeywordPageFilter pageFilter)
		{
			// The ordered paged variant sends the same KeywordPageFilter body to WitOrderPaged.
			return WitOrderPaged(pageFilter: pageFilter); ;
		}

		#region 增删改查

		/// <summary>
		/// 删除
		/// </summary>
		/// <param name="id">要删除的Id</param>
		/// <returns></returns>
		[HttpGet]
		[Route("Delete")]
		public JsonActionResult<bool> Delete(string id)
		{
			// A GET route, so id comes from the query string, for example
			// api/SC/DocumentLibraryDetail/Delete?id=5, and is handed to WitRealDelete as is.
			return WitRealDelete(id);
		}

		/// <summary>
		/// 更新
		/// </summary>
		/// <param name="entity">要更新的实体</param>
		/// <returns></returns>
		[HttpPost]
		[Route("Update")]
		public JsonActionResult<bool> Update([FromBody]T_SC_DOCUMENT_LIBRARY_DETAIL entity)
		{
			// The whole entity is taken from the JSON body, and WitUpdate decides what is written.
			return WitUpdate(entity);
		}

		/// <summary>
		/// 批量更新
		/// </summary>
		/// <param name="entity">要更新的实体</param>
		/// <returns></returns>
		[HttpPost]
		[Route("BatchUpdate")]
		public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_SC_DOCUMENT_LIBRARY_DETAIL> entity)
		{
			// The ?. operator passes null to WitBantchUpdate instead of throwing when the body
			// binds to null; otherwise only Data is forwarded.
			return WitBantchUpdate(entity?.Data);
		}

		/// <summary>
		/// 批量删除
		/// </summary>
		/// <param name="ids">1,2,3</param>
		/// <returns></returns>
		[HttpGet]
		[Route("BatchDelete")]
		public JsonActionResult<bool> BatchDelete (string ids)
		{
			// ids arrives as one string and is not split here; WitRealBatchDelete receives it
			// whole.
			return WitRealBatchDelete(ids);
		}

		/// <summary>
		/// 获取单个实体
		/// </summary>
		/// <param name="filter">过滤器</param>
		/// <returns></returns>
		[HttpPost]
		[Route("Get")]
		public JsonActionResult<T_SC_DOCUMENT_LIBRARY_DETAIL> Get([FromBody]KeywordFilter filter)
		{
			// Uses the same KeywordFilter as Entities but returns a single
			// T_SC_DOCUMENT_LIBRARY_DETAIL produced by WitEntity.
			return WitEntity(filter: filter);
		}
		#endregion 增删改查
	}
}
