/*
 * Maps routes under api/SC/DocumentLibraryDetailFile to T_SC_DOCUMENT_LIBRARY_DETAIL_FILE records.
 * Every action forwards its bound input to a Wit-prefixed helper inherited from
 * AuthorizeApiController<T_SC_DOCUMENT_LIBRARY_DETAIL_FILE> and returns that helper's result
 * unchanged. List, ordered, paged, single-record and update calls read a JSON body over POST.
 * Delete and BatchDelete read plain strings from the query over GET. No fields are declared, so
 * requests share nothing here and may arrive in any order.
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
	/// <para>DocumentLibraryDetailFile</para>
	/// <para>APT基础数据-文件库详情文件</para>
	/// </summary>
	[Route("api/SC/DocumentLibraryDetailFile")]
	public class DocumentLibraryDetailFileController : AuthorizeApiController<T_SC_DOCUMENT_LIBRARY_DETAIL_FILE>
	{
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns></returns>
        [HttpPost]
		[Route("Entities")]
		public JsonActionResult<IEnumerable<T_SC_DOCUMENT_LIBRARY_DETAIL_FILE>> Entities([FromBody]NORNEZA.Infrastructure.Core.KeywordFilter filter)
		{
			// A POST to api/SC/DocumentLibraryDetailFile/Entities binds the filter from the body
			// and hands it to WitEntities by name.
			return WitEntities(filter: filter);
		}


		/// <summary>
		/// 获取有排序的列表
		/// </summary>
		/// <param name="filter">过滤器</param>
		/// <returns></returns>
		[HttpPost]
		[Route("OrderEntities")]
		public JsonActionResult<IEnumerable<T_SC_DOCUMENT_LIBRARY_DETAIL_FILE>> OrderEntities([FromBody] NORNEZA.Infrastructure.Core.KeywordFilter filter)
		{
			// Has the same signature as Entities, so the ordering is produced only by
			// WitOrderEntities.
			return WitOrderEntities(filter: filter);
		}


		/// <summary>
		/// 页码列表
		/// </summary>
		/// <param name="pageFilter">分页过滤器</param>
		/// <returns></returns>
		[HttpPost]
		[Route("Paged")]
		public PagedActionResult<T_SC_DOCUMENT_LIBRARY_DETAIL_FILE> Paged([FromBody] NORNEZA.Infrastructure.Core.KeywordPageFilter pageFilter)
		{
			// Gives the paged shape PagedActionResult, with the KeywordPageFilter body passed
			// through to WitPaged.
			return WitPaged(pageFilter: pageFilter);
		}


		/// <summary>
		/// 带排序的页吗列表
		/// </summary>
		/// <param name="pageFilter"></param>
		/// <returns></returns>
		[HttpPost]
		[Route("OrderPaged")]
		public PagedActionResult<T_SC_DOCUMENT_LIBRARY_DETAIL_FILE> OrderPaged([FromBody] NORNEZA.Infrastructure.Core.KeywordPageFilter pageFilter)
		{
			// Forwards the same paging body to WitOrderPaged for the ordered page.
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
			// With HttpGet the id is bound from the query, as in Delete?id=7, and goes to
			// WitRealDelete without checks here.
			return WitRealDelete(id);
		}

		/// <summary>
		/// 更新
		/// </summary>
		/// <param name="entity">要更新的实体</param>
		/// <returns></returns>
		[HttpPost]
		[Route("Update")]
		public JsonActionResult<bool> Update([FromBody]T_SC_DOCUMENT_LIBRARY_DETAIL_FILE entity)
		{
			// The posted record is bound whole from JSON and passed to WitUpdate.
			return WitUpdate(entity);
		}

		/// <summary>
		/// 批量更新
		/// </summary>
		/// <param name="entity">要更新的实体</param>
		/// <returns></returns>
		[HttpPost]
		[Route("BatchUpdate")]
		public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_SC_DOCUMENT_LIBRARY_DETAIL_FILE> entity)
		{
			// If the request body binds to null, entity?.Data yields null for WitBantchUpdate
			// rather than a NullReferenceException; otherwise only Data is passed on.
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
			// The whole ids query string is forwarded as is, and any splitting happens in
			// WitRealBatchDelete.
			return WitRealBatchDelete(ids);
		}

		/// <summary>
		/// 获取单个实体
		/// </summary>
		/// <param name="filter">过滤器</param>
		/// <returns></returns>
		[HttpPost]
		[Route("Get")]
		public JsonActionResult<T_SC_DOCUMENT_LIBRARY_DETAIL_FILE> Get([FromBody]KeywordFilter filter)
		{
			// Same KeywordFilter input as the list actions, but WitEntity yields one
			// T_SC_DOCUMENT_LIBRARY_DETAIL_FILE.
			return WitEntity(filter: filter);
		}
		#endregion 增删改查
	}
}
