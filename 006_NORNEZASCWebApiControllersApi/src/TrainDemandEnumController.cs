/*
 * Exposes T_SE_TRAIN_DEMAND_ENUM records over HTTP under api/SE/TrainDemandEnum. Each action binds
 * its input from the JSON body or the query string and forwards it to an inherited
 * AuthorizeApiController method. Results, validation and persistence therefore come entirely from
 * that base class.
 */
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.SE;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
  /// <summary>
  /// “培训项目枚举”API控制器
  /// </summary>
  [Route("api/SE/TrainDemandEnum")]
  public class TrainDemandEnumController : AuthorizeApiController<T_SE_TRAIN_DEMAND_ENUM>
  {
    /// <summary>
    /// 根据条件获取“培训项目枚举”集合
    /// </summary>
    [HttpPost]
    [Route("Entities")]
    public JsonActionResult<IEnumerable<T_SE_TRAIN_DEMAND_ENUM>> Entities([FromBody] KeywordFilter filter)
    {
      return base.WitEntities(filter: filter);
    }

    /// <summary>
    /// 根据条件获取“培训项目枚举”集合，并按照名称排序
    /// </summary>
    [HttpPost]
    [Route("OrderEntities")]
    public JsonActionResult<IEnumerable<T_SE_TRAIN_DEMAND_ENUM>> OrderEntities([FromBody] KeywordFilter filter)
    {
      // This differs from Entities only in the base method it calls. Any ordering of the result is
      // done inside WitOrderEntities.
      return base.WitOrderEntities(filter: filter);
    }

    /// <summary>
    /// 根据条件获取“培训项目枚举”的分页集合
    /// </summary>
    [HttpPost]
    [Route("Paged")]
    public PagedActionResult<T_SE_TRAIN_DEMAND_ENUM> Paged([FromBody] KeywordPageFilter pageFilter)
    {
      return base.WitPaged(pageFilter: pageFilter);
    }
    /// <summary>
    /// 根据条件获取“培训项目枚举”的分页集合,并按照名称排序
    /// </summary>
    [HttpPost]
    [Route("OrderPaged")]
    public PagedActionResult<T_SE_TRAIN_DEMAND_ENUM> OrderPaged([FromBody] KeywordPageFilter pageFilter)
    {
      // Takes the same KeywordPageFilter as Paged. Only the base method, WitOrderPaged, differs.
      return base.WitOrderPaged(pageFilter: pageFilter);
    }

    /// <summary>
    /// 根据编号删除“培训项目枚举”
    /// </summary>
    [HttpGet]
    [Route("Delete")]
    public JsonActionResult<bool> Delete(string id)
    {
      // Because the verb is GET, the id comes from the query string. This action does not validate
      // it.
      return base.WitRealDelete(id);
    }

    /// <summary>
    /// 更新“培训项目枚举”
    /// </summary>
    [HttpPost]
    [Route("Update")]
    public JsonActionResult<bool> Update([FromBody] T_SE_TRAIN_DEMAND_ENUM entity)
    {
      // The whole entity is taken from the JSON body and passed to WitUpdate as one object.
      return base.WitUpdate(entity);
    }

    /// <summary>
    /// 批量更新“培训项目枚举”
    /// </summary>
    [HttpPost]
    [Route("BatchUpdate")]
    public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_SE_TRAIN_DEMAND_ENUM> entity)
    {
      // The JSON body is a BatchUpdateModel wrapper, and only its Data member is forwarded. If the
      // body is null, null is passed instead of throwing.
      return base.WitBantchUpdate(entity?.Data);
    }

    /// <summary>
    /// 批量删除“培训项目枚举”
    /// </summary>
    [HttpGet]
    [Route("BatchDelete")]
    public JsonActionResult<bool> BatchDelete(string ids)
    {
      // The single ids string from the query is forwarded unparsed to WitRealBatchDelete.
      return base.WitRealBatchDelete(ids);
    }

    /// <summary>
    /// 根据查询条件获取“培训项目枚举”
    /// </summary>
    [HttpPost]
    [Route("Get")]
    public JsonActionResult<T_SE_TRAIN_DEMAND_ENUM> Get([FromBody] KeywordFilter filter)
    {
      return base.WitEntity(filter: filter);
    }
  }
}
