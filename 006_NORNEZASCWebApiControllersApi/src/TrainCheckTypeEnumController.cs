/*
 * Serves HTTP endpoints for T_SE_TRAIN_CHECK_TYPE_ENUM records. Each action's route is the class
 * route plus its own, such as POST api/SE/TrainCheckTypeEnum/Paged. Each action only forwards its
 * bound request data to one inherited AuthorizeApiController method, so filtering, paging, saving
 * and deleting behave exactly as those base methods do.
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
  /// “培训检查方式枚举”API控制器
  /// </summary>
  [Route("api/SE/TrainCheckTypeEnum")]
  public class TrainCheckTypeEnumController : AuthorizeApiController<T_SE_TRAIN_CHECK_TYPE_ENUM>
  {
    /// <summary>
    /// 根据条件获取“培训检查方式枚举”集合
    /// </summary>
    [HttpPost]
    [Route("Entities")]
    public JsonActionResult<IEnumerable<T_SE_TRAIN_CHECK_TYPE_ENUM>> Entities([FromBody] KeywordFilter filter)
    {
      // The filter is bound from the JSON body and passed on unchanged. Get takes the same filter
      // type but returns a single entity instead of a collection.
      return base.WitEntities(filter: filter);
    }

    /// <summary>
    /// 根据条件获取“培训检查方式枚举”集合，并按照名称排序
    /// </summary>
    [HttpPost]
    [Route("OrderEntities")]
    public JsonActionResult<IEnumerable<T_SE_TRAIN_CHECK_TYPE_ENUM>> OrderEntities([FromBody] KeywordFilter filter)
    {
      return base.WitOrderEntities(filter: filter);
    }

    /// <summary>
    /// 根据条件获取“培训检查方式枚举”的分页集合
    /// </summary>
    [HttpPost]
    [Route("Paged")]
    public PagedActionResult<T_SE_TRAIN_CHECK_TYPE_ENUM> Paged([FromBody] KeywordPageFilter pageFilter)
    {
      // KeywordPageFilter carries the paging input. The result is a PagedActionResult, not the
      // JsonActionResult the list actions return.
      return base.WitPaged(pageFilter: pageFilter);
    }
    /// <summary>
    /// 根据条件获取“培训检查方式枚举”的分页集合,并按照名称排序
    /// </summary>
    [HttpPost]
    [Route("OrderPaged")]
    public PagedActionResult<T_SE_TRAIN_CHECK_TYPE_ENUM> OrderPaged([FromBody] KeywordPageFilter pageFilter)
    {
      return base.WitOrderPaged(pageFilter: pageFilter);
    }

    /// <summary>
    /// 根据编号删除“培训检查方式枚举”
    /// </summary>
    [HttpGet]
    [Route("Delete")]
    public JsonActionResult<bool> Delete(string id)
    {
      // This is a GET action, so id is bound from the query string, as in Delete?id=…. It reaches
      // WitRealDelete without any check here.
      return base.WitRealDelete(id);
    }

    /// <summary>
    /// 更新“培训检查方式枚举”
    /// </summary>
    [HttpPost]
    [Route("Update")]
    public JsonActionResult<bool> Update([FromBody] T_SE_TRAIN_CHECK_TYPE_ENUM entity)
    {
      return base.WitUpdate(entity);
    }

    /// <summary>
    /// 批量更新“培训检查方式枚举”
    /// </summary>
    [HttpPost]
    [Route("BatchUpdate")]
    public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_SE_TRAIN_CHECK_TYPE_ENUM> entity)
    {
      // The null-conditional operator passes null on instead of throwing when the request body is
      // missing.
      return base.WitBantchUpdate(entity?.Data);
    }

    /// <summary>
    /// 批量删除“培训检查方式枚举”
    /// </summary>
    [HttpGet]
    [Route("BatchDelete")]
    public JsonActionResult<bool> BatchDelete(string ids)
    {
      // ids arrives as one query-string value and is handed over as it is. Turning it into
      // individual keys is left to WitRealBatchDelete.
      return base.WitRealBatchDelete(ids);
    }

    /// <summary>
    /// 根据查询条件获取“培训检查方式枚举”
    /// </summary>
    [HttpPost]
    [Route("Get")]
    public JsonActionResult<T_SE_TRAIN_CHECK_TYPE_ENUM> Get([FromBody] KeywordFilter filter)
    {
      // Returns one T_SE_TRAIN_CHECK_TYPE_ENUM chosen by WitEntity from the same KeywordFilter
      // that Entities accepts.
      return base.WitEntity(filter: filter);
    }
  }
}
