using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.MS.Domain.Entities.FO;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;

namespace NORNEZA.FO.WebApi.Controllers.Api
{
    /// <summary>
    /// 关键许可证应急措施
    /// </summary>
	[Route("api/FO/CrucialLicenseSafeMeasure")]
	public class CrucialLicenseSafeMeasureController : AuthorizeApiController<T_FO_CRUCIAL_LICENSE_SAFE_MEASURE>
	{
		/// <summary>
		/// 查询多个
		/// </summary>
		/// <param name="filter">过滤器</param>
		/// <returns></returns>
		[HttpPost]
		[Route("Entities")]
		public JsonActionResult<IEnumerable<T_FO_CRUCIAL_LICENSE_SAFE_MEASURE>> Entities([FromBody] KeywordFilter filter)
             => WitEntities(null, filter);
         
		/// <summary>
		/// 查询多个
		/// </summary>
		/// <param name="filter">过滤器</param>
		/// <returns></returns>
		[HttpPost]
		[Route("OrderEntities")]
		public JsonActionResult<IEnumerable<T_FO_CRUCIAL_LICENSE_SAFE_MEASURE>> OrderEntities([FromBody] KeywordFilter filter)
             => WitOrderEntities(null,  filter);

		/// <summary>
		/// 分页查询
		/// </summary>
		/// <param name="pageFilter">分页过滤器</param>
		/// <returns></returns>
		[HttpPost]
		[Route("Paged")]
		public PagedActionResult<T_FO_CRUCIAL_LICENSE_SAFE_MEASURE> Paged([FromBody] KeywordPageFilter pageFilter)
             => WitPaged(null, pageFilter);

		/// <summary>
		/// 分页查询
		/// </summary>
		/// <param name="pageFilter">分页过滤器</param>
		/// <returns></returns>
		[HttpPost]
		[Route("OrderPaged")]
		public PagedActionResult<T_FO_CRUCIAL_LICENSE_SAFE_MEASURE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
             => WitOrderPaged(null, pageFilter);

		/// <summary>
		/// 删除
		/// </summary>
		/// <param name="id">主键</param>
		/// <returns></returns>
		[HttpGet]
		[Route("Delete")]
		public JsonActionResult<bool> Delete(string id) => WitRealDelete(id);

		/// <summary>
		/// 更新或者添加单条数据
		/// </summary>
		/// <param name="entity">实体</param>
		/// <returns></returns>
		[HttpPost]
		[Route("Update")]
		public JsonActionResult<bool> Update([FromBody] T_FO_CRUCIAL_LICENSE_SAFE_MEASURE entity)
             => WitUpdate(entity);

		/// <summary>
		/// 批量更新
		/// </summary>
		/// <param name="entity">实体</param>
		/// <returns></returns>
		[HttpPost]
		[Route("BatchUpdate")]
		public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_FO_CRUCIAL_LICENSE_SAFE_MEASURE> entity)
         => WitBantchUpdate(entity?.Data);

		/// <summary>
		/// 批量删除，id之间以逗号隔开
		/// </summary>
		/// <param name="ids">id字符串</param>
		/// <returns></returns>
		[HttpGet]
		[Route("BatchDelete")]
		public JsonActionResult<bool> BatchDelete(string ids) => WitRealBatchDelete(ids);

		/// <summary>
		/// 查询单个
		/// </summary>
		/// <param name="filter">过滤器</param>
		/// <returns></returns>
		[HttpPost]
		[Route("Get")]
		public JsonActionResult<T_FO_CRUCIAL_LICENSE_SAFE_MEASURE> Get([FromBody] KeywordFilter filter)
		         => WitEntity(null, filter);
    }
}
