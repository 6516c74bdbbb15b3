/*
 * Maps api/SE/TrainTypeEnum routes onto the CRUD helpers of
 * AuthorizeApiController<T_SE_TRAIN_TYPE_ENUM>. Reads and updates arrive as POST with JSON bodies,
 * and deletes arrive as GET with query-string keys. Each action is a single forwarding call with
 * no added logic.
 */
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.SE;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
  /// <summary>
  /// “培训类型枚举”API控制器
  /// </summary>
  [Route("api/SE/TrainTypeEnum")]
  public class TrainTypeEnumController : AuthorizeApiController<T_SE_TRAIN_TYPE_ENUM>
  {
    /// <summary>
    /// 根据条件获取“培训类型枚举”集合
    /// </summary>
    [HttpPost]
    [Route("Entities")]
    public JsonActionResult<IEnumerable<T_SE_TRAIN_TYPE_ENUM>> Entities([FromBody] KeywordFilter filter)
    {
      // Passes the body's KeywordFilter unchanged to WitEntities.
      return base.WitEntities(filter: filter);
    }

    /// <summary>
    /// 根据条件获取“培训类型枚举”集合，并按照名称排序
    /// </summary>
    [HttpPost]
    [Route("OrderEntities")]
    public JsonActionResult<IEnumerable<T_SE_TRAIN_TYPE_ENUM>> OrderEntities([FromBody] KeywordFilter filter)
    {
      // Only the called base method differs from Entities. Ordering happens in WitOrderEntities.
      return base.WitOrderEntities(filter: filter);
    }

    /// <summary>
    /// 根据条件获取“培训类型枚举”的分页集合
    /// </summary>
    [HttpPost]
    [Route("Paged")]
    public PagedActionResult<T_SE_TRAIN_TYPE_ENUM> Paged([FromBody] KeywordPageFilter pageFilter)
    {
      return base.WitPaged(pageFilter: pageFilter);
    }
    /// <summary>
    /// 根据条件获取“培训类型枚举”的分页集合,并按照名称排序
    /// </summary>
    [HttpPost]
    [Route("OrderPaged")]
    public PagedActionResult<T_SE_TRAIN_TYPE_ENUM> OrderPaged([FromBody] KeywordPageFilter pageFilter)
    {
      // Same input as Paged, but it forwards to WitOrderPaged.
      return base.WitOrderPaged(pageFilter: pageFilter);
    }

    /// <summary>
    /// 根据编号删除“培训类型枚举”
    /// </summary>
    [HttpGet]
    [Route("Delete")]
    public JsonActionResult<bool> Delete(string id)
    {
      // A GET route, so id comes from the query string, for example Delete?id=…. No check is made
      // before WitRealDelete.
      return base.WitRealDelete(id);
    }

    /// <summary>
    /// 更新“培训类型枚举”
    /// </summary>
    [HttpPost]
    [Route("Update")]
    public JsonActionResult<bool> Update([FromBody] T_SE_TRAIN_TYPE_ENUM entity)
    {
      return base.WitUpdate(entity);
    }

    /// <summary>
    /// 批量更新“培训类型枚举”
    /// </summary>
    [HttpPost]
    [Route("BatchUpdate")]
    public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_SE_TRAIN_TYPE_ENUM> entity)
    {
      // Forwards only the wrapper's Data, or null if the body is missing.
      return base.WitBantchUpdate(entity?.Data);
    }

    /// <summary>
    /// 批量删除“培训类型枚举”
    /// </summary>
    [HttpGet]
    [Route("BatchDelete")]
    public JsonActionResult<bool> BatchDelete(string ids)
    {
      // The query-string ids value is passed unparsed to WitRealBatchDelete.
      return base.WitRealBatchDelete(ids);
    }

    /// <summary>
    /// 根据查询条件获取“培训类型枚举”
    /// </summary>
    [HttpPost]
    [Route("Get")]
    public JsonActionResult<T_SE_TRAIN_TYPE_ENUM> Get([FromBody] KeywordFilter filter)
    {
      // Returns one entity chosen by WitEntity from the body's KeywordFilter.
      return base.WitEntity(filter: filter);
    }
  }
}
