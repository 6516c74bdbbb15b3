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
	/// <para>StandardCreate</para>
	/// <para>APT基础数据-定额工作定制</para>
	/// </summary>
	[Route("api/SC/StandardCreate")]
	public class StandardCreateController : AuthorizeApiController<T_SC_STANDARD_CREATE>
	{
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns></returns>
        [HttpPost]
		[Route("Entities")]
		public JsonActionResult<IEnumerable<T_SC_STANDARD_CREATE>> Entities([FromBody]NORNEZA.Infrastructure.Core.KeywordFilter filter)
		{
			// Full route is api/SC/StandardCreate/Entities. Filtering is done by the base
			// controller typed on T_SC_STANDARD_CREATE.
			return WitEntities(filter: filter);
		}


		/// <summary>
		/// 获取有排序的列表
		/// </summary>
		/// <param name="filter">过滤器</param>
		/// <returns></returns>
		[HttpPost]
		[Route("OrderEntities")]
		public JsonActionResult<IEnumerable<T_SC_STANDARD_CREATE>> OrderEntities([FromBody] NORNEZA.Infrastructure.Core.KeywordFilter filter)
		{
			// The input is identical to Entities. This route selects the ordered base method.
			return WitOrderEntities(filter: filter);
		}


		/// <summary>
		/// 页码列表
		/// </summary>
		/// <param name="pageFilter">分页过滤器</param>
		/// <returns></returns>
		[HttpPost]
		[Route("Paged")]
		public PagedActionResult<T_SC_STANDARD_CREATE> Paged([FromBody] NORNEZA.Infrastructure.Core.KeywordPageFilter pageFilter)
		{
			// KeywordPageFilter carries the paging values in the body along with the keyword.
			return WitPaged(pageFilter: pageFilter);
		}


		/// <summary>
		/// 带排序的页吗列表
		/// </summary>
		/// <param name="pageFilter"></param>
		/// <returns></returns>
		[HttpPost]
		[Route("OrderPaged")]
		public PagedActionResult<T_SC_STANDARD_CREATE> OrderPaged([FromBody] NORNEZA.Infrastructure.Core.KeywordPageFilter pageFilter)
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
			// As a GET, the id is bound from the query string, for example Delete?id=5.
			return WitRealDelete(id);
		}

		/// <summary>
		/// 更新
		/// </summary>
		/// <param name="entity">要更新的实体</param>
		/// <returns></returns>
		[HttpPost]
		[Route("Update")]
		public JsonActionResult<bool> Update([FromBody]T_SC_STANDARD_CREATE entity)
		{
			// The entity is taken from the JSON body and passed through to the base update.
			return WitUpdate(entity);
		}

		/// <summary>
		/// 批量更新
		/// </summary>
		/// <param name="entity">要更新的实体</param>
		/// <returns></returns>
		[HttpPost]
		[Route("BatchUpdate")]
		public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_SC_STANDARD_CREATE> entity)
		{
			// A null body or null Data is forwarded as null because of the null-conditional
			// access.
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
			// Takes one comma-separated query value, for example ids=1,2,3.
			return WitRealBatchDelete(ids);
		}

		/// <summary>
		/// 获取单个实体
		/// </summary>
		/// <param name="filter">过滤器</param>
		/// <returns></returns>
		[HttpPost]
		[Route("Get")]
		public JsonActionResult<T_SC_STANDARD_CREATE> Get([FromBody]KeywordFilter filter)
		{
			// Chooses a single record by the body filter, not by an id.
			return WitEntity(filter: filter);
		}
		#endregion 增删改查
	}
}
