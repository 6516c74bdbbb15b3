/*
 * Serves CRUD-style HTTP actions at api/SC/StandardCreateFile for T_SC_STANDARD_CREATE_FILE
 * records. Each method only binds its request input and delegates to a helper inherited from
 * AuthorizeApiController<T_SC_STANDARD_CREATE_FILE>, whose result becomes the response as is.
 * Queries, updates and batch updates arrive as POST bodies. Deletes arrive as GET query
 * parameters. The class has no fields, so its actions share no state and do not depend on being
 * called in any sequence.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.SC.SC;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using NORNEZA.MS.Domain.Entities.SC;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
	/// <summary>
	/// <para>StandardCreateFile</para>
	/// <para>APT基础数据-定额工作文件选择</para>
	/// </summary>
	[Route("api/SC/StandardCreateFile")]
	public class StandardCreateFileController : AuthorizeApiController<T_SC_STANDARD_CREATE_FILE>
	{
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns></returns>
        [HttpPost]
		[Route("Entities")]
		public JsonActionResult<IEnumerable<T_SC_STANDARD_CREATE_FILE>> Entities([FromBody]NORNEZA.Infrastructure.Core.KeywordFilter filter)
		{
			// POST api/SC/StandardCreateFile/Entities reads the filter from the JSON body and
			// passes it to WitEntities.
			return WitEntities(filter: filter);
		}


		/// <summary>
		/// 获取有排序的列表
		/// </summary>
		/// <param name="filter">过滤器</param>
		/// <returns></returns>
		[HttpPost]
		[Route("OrderEntities")]
		public JsonActionResult<IEnumerable<T_SC_STANDARD_CREATE_FILE>> OrderEntities([FromBody] NORNEZA.Infrastructure.Core.KeywordFilter filter)
		{
			// Same input as Entities; WitOrderEntities alone decides the ordering.
			return WitOrderEntities(filter: filter);
		}


		/// <summary>
		/// 页码列表
		/// </summary>
		/// <param name="pageFilter">分页过滤器</param>
		/// <returns></returns>
		[HttpPost]
		[Route("Paged")]
		public PagedActionResult<T_SC_STANDARD_CREATE_FILE> Paged([FromBody] NORNEZA.Infrastructure.Core.KeywordPageFilter pageFilter)
		{
			// Returns a PagedActionResult built by WitPaged from the posted page filter.
			return WitPaged(pageFilter: pageFilter);
		}


		/// <summary>
		/// 带排序的页吗列表
		/// </summary>
		/// <param name="pageFilter"></param>
		/// <returns></returns>
		[HttpPost]
		[Route("OrderPaged")]
		public PagedActionResult<T_SC_STANDARD_CREATE_FILE> OrderPaged([FromBody] NORNEZA.Infrastructure.Core.KeywordPageFilter pageFilter)
		{
			// Sends the paging body to WitOrderPaged for an ordered page.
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
			// The id is taken from the query string, for example
			// api/SC/StandardCreateFile/Delete?id=3, and passed straight to WitRealDelete.
			return WitRealDelete(id);
		}

		/// <summary>
		/// 更新
		/// </summary>
		/// <param name="entity">要更新的实体</param>
		/// <returns></returns>
		[HttpPost]
		[Route("Update")]
		public JsonActionResult<bool> Update([FromBody]T_SC_STANDARD_CREATE_FILE entity)
		{
			// The entity is deserialized from the body in full and handed to WitUpdate.
			return WitUpdate(entity);
		}

		/// <summary>
		/// 批量更新
		/// </summary>
		/// <param name="entity">要更新的实体</param>
		/// <returns></returns>
		[HttpPost]
		[Route("BatchUpdate")]
		public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_SC_STANDARD_CREATE_FILE> entity)
		{
			// Using ?. means a body that binds to null gives WitBantchUpdate a null list instead
			// of throwing; otherwise only Data is sent.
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
			// ids is forwarded as one unparsed string to WitRealBatchDelete.
			return WitRealBatchDelete(ids);
		}

		/// <summary>
		/// 获取单个实体
		/// </summary>
		/// <param name="filter">过滤器</param>
		/// <returns></returns>
		[HttpPost]
		[Route("Get")]
		public JsonActionResult<T_SC_STANDARD_CREATE_FILE> Get([FromBody]KeywordFilter filter)
		{
			// Takes a KeywordFilter body like the list actions but returns a single record from
			// WitEntity.
			return WitEntity(filter: filter);
		}
		#endregion 增删改查
	}
}
