using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.SC.SC;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
	/// <summary>
	/// <para>DocumentLibrary</para>
	/// <para>APT基础数据-文件库表</para>
	/// </summary>
	[Route("api/SC/DocumentLibrary")]
	public class DocumentLibraryController : AuthorizeApiController<T_SC_DOCUMENT_LIBRARY>
	{
		 /// <summary>
		 /// 获取列表
		 /// </summary>
		 /// <param name="filter">过滤器</param>
		 /// <returns></returns>
		[HttpPost]
		[Route("Entities")]
		public JsonActionResult<IEnumerable<T_SC_DOCUMENT_LIBRARY>> Entities([FromBody]NORNEZA.Infrastructure.Core.KeywordFilter filter)
		{
			// Full route is api/SC/DocumentLibrary/Entities. The filter comes from the JSON body,
			// and all filtering is left to the shared base controller for T_SC_DOCUMENT_LIBRARY.
			return WitEntities(filter: filter);
		}


		/// <summary>
		/// 获取有排序的列表
		/// </summary>
		/// <param name="filter">过滤器</param>
		/// <returns></returns>
		[HttpPost]
		[Route("OrderEntities")]
		public JsonActionResult<IEnumerable<T_SC_DOCUMENT_LIBRARY>> OrderEntities([FromBody] NORNEZA.Infrastructure.Core.KeywordFilter filter)
		{
			// Same input as Entities, but routed to the base method for the ordered list, so
			// callers pick ordering by choosing the route.
			return WitOrderEntities(filter: filter);
		}


		/// <summary>
		/// 页码列表
		/// </summary>
		/// <param name="pageFilter">分页过滤器</param>
		/// <returns></returns>
		[HttpPost]
		[Route("Paged")]
		public PagedActionResult<T_SC_DOCUMENT_LIBRARY> Paged([FromBody] NORNEZA.Infrastructure.Core.KeywordPageFilter pageFilter)
		{
			// Takes a KeywordPageFilter rather than a KeywordFilter, so paging values travel in
			// the request body with the keyword.
			return WitPaged(pageFilter: pageFilter);
		}


		/// <summary>
		/// 带排序的页吗列表
		/// </summary>
		/// <param name="pageFilter"></param>
		/// <returns></returns>
		[HttpPost]
		[Route("OrderPaged")]
		public PagedActionResult<T_SC_DOCUMENT_LIBRARY> OrderPaged([FromBody] NORNEZA.Infrastructure.Core.KeywordPageFilter pageFilter)
		{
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
			// This is a GET, so the id is bound from the query string, for example Delete?id=5.
			return WitRealDelete(id);
		}

		/// <summary>
		/// 更新
		/// </summary>
		/// <param name="entity">要更新的实体</param>
		/// <returns></returns>
		[HttpPost]
		[Route("Update")]
		public JsonActionResult<bool> Update([FromBody]T_SC_DOCUMENT_LIBRARY entity)
		{
			// The whole entity is read from the JSON body and passed on unchanged to the base
			// update.
			return WitUpdate(entity);
		}

		/// <summary>
		/// 批量更新
		/// </summary>
		/// <param name="entity">要更新的实体</param>
		/// <returns></returns>
		[HttpPost]
		[Route("BatchUpdate")]
		public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_SC_DOCUMENT_LIBRARY> entity)
		{
			// The null-conditional passes null to WitBantchUpdate when the body is missing,
			// instead of throwing here.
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
			// ids is one comma-separated string such as "1,2,3", read from the query string
			// because this is a GET.
			return WitRealBatchDelete(ids);
		}

		/// <summary>
		/// 获取单个实体
		/// </summary>
		/// <param name="filter">过滤器</param>
		/// <returns></returns>
		[HttpPost]
		[Route("Get")]
		public JsonActionResult<T_SC_DOCUMENT_LIBRARY> Get([FromBody]KeywordFilter filter)
		{
			// Returns a single T_SC_DOCUMENT_LIBRARY chosen by the body filter, not by an id.
			return WitEntity(filter: filter);
		}
		#endregion 增删改查
	}
}
