using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.MS.Domain.Entities.BI;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;

namespace NORNEZA.SC.WebApi.Controllers.Api { 
	/// <summary>
	/// 首页风险原因分析API控制器
	/// </summary>
	[Route("api/BI/HomeBsriskreason")]
	public class HomeBsriskreasonController : AuthorizeApiController<T_BI_HOME_BSRISKREASON> {
		#region API
		/// <summary>
		/// 查询首页风险原因分析列表
		/// </summary>
		/// <param name="filter">过滤条件</param>
		/// <returns>结果集</returns>
		[HttpPost]
		[Route("Entities")]
		public JsonActionResult<IEnumerable<T_BI_HOME_BSRISKREASON>> Entities([FromBody] KeywordFilter filter) {
			// The leading null argument is the same in every query action of this controller, so
			// the request body is the only input that varies.
			return WitEntities(null, filter);
		}
		/// <summary>
		/// 查询排序后的首页风险原因分析列表
		/// </summary>
		/// <param name="filter">过滤条件</param>
		/// <returns>结果集</returns>
		[HttpPost]
		[Route("OrderEntities")]
		public JsonActionResult<IEnumerable<T_BI_HOME_BSRISKREASON>> OrderEntities([FromBody] KeywordFilter filter) {
			// Takes the same filter type as Entities and differs only in calling the ordered base
			// variant.
			return WitOrderEntities(null, filter);
		}
		/// <summary>
		/// 查询首页风险原因分析分页数据
		/// </summary>
		/// <param name="pageFilter">过滤条件</param>
		/// <returns>分页数据</returns>
		[HttpPost]
		[Route("Paged")]
		public PagedActionResult<T_BI_HOME_BSRISKREASON> Paged([FromBody] KeywordPageFilter pageFilter) {
			return WitPaged(null, pageFilter);
		}
		/// <summary>
		/// 查询排序后的首页风险原因分析分页数据
		/// </summary>
		/// <param name="pageFilter">过滤条件</param>
		/// <returns>分页数据</returns> 
		[HttpPost]
		[Route("OrderPaged")]
		public PagedActionResult<T_BI_HOME_BSRISKREASON> OrderPaged([FromBody] KeywordPageFilter pageFilter) {
			// Takes the same page filter as Paged and differs only in calling the ordered base
			// variant.
			return WitOrderPaged(null, pageFilter);
		}
		/// <summary>
		/// 删除首页风险原因分析
		/// </summary>
		/// <param name="id">主键ID</param>
		/// <returns>成功与否</returns>
		[HttpGet]
		[Route("Delete")]
		public JsonActionResult<bool> Delete(string id) {
			// Delete is bound to GET, so the id comes from the query string; a request without it
			// binds id as null.
			return WitRealDelete(id);
		}
		/// <summary>
		/// 更新首页风险原因分析
		/// </summary>
		/// <param name="entity">模型信息</param>
		/// <returns>成功与否</returns>
		[HttpPost]
		[Route("Update")]
		public JsonActionResult<bool> Update([FromBody] T_BI_HOME_BSRISKREASON entity) {
			// The whole entity is bound from the JSON body and handed to the base call as
			// received.
			return WitUpdate(entity);
		}
		/// <summary>
		/// 批量更新首页风险原因分析列表
		/// </summary>
		/// <param name="entity">首页风险原因分析实体对象</param>
		/// <returns>成功与否</returns>
		[HttpPost]
		[Route("BatchUpdate")]
		public JsonActionResult<bool> BatchUpdate([FromBody]BatchUpdateModel<T_BI_HOME_BSRISKREASON> entity) {
			// A missing or null request body leaves entity null, so the null-conditional passes
			// null Data to the base call instead of throwing here.
			return WitBantchUpdate(entity?.Data);
		}
		/// <summary>
		/// 批量删除首页风险原因分析
		/// </summary>
		/// <param name="ids">主键ID数组</param>
		/// <returns>成功与否</returns>
		[HttpGet]
		[Route("BatchDelete")]
		public JsonActionResult<bool> BatchDelete(string ids) {
			// All keys arrive in one query-string value; how that string is split into keys is
			// left to the base method.
			return WitRealBatchDelete(ids);
		}
		/// <summary>
		/// 根据查询条件获取首页风险原因分析数据
		/// </summary>
		/// <param name="filter">过滤条件</param>
		/// <returns>首页风险原因分析实例对象</returns>
		[HttpPost]
		[Route("Get")]
		public JsonActionResult<T_BI_HOME_BSRISKREASON> Get([FromBody] KeywordFilter filter) {
			// Returns a single record and uses the same filter type as the list actions.
			return WitEntity(null, filter);
		}
		#endregion
	}
}
