/*
 * Publishes T_SE_TRAIN_RECORD_REPORT records under api/SE/TrainRecordReport, one route segment per
 * action. Every action forwards its bound argument to one method inherited from
 * AuthorizeApiController<T_SE_TRAIN_RECORD_REPORT>. None of them adds filtering, checks or mapping
 * of its own.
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
  /// “单位培训完成记录”API控制器
  /// </summary>
  [Route("api/SE/TrainRecordReport")]
  public class TrainRecordReportController : AuthorizeApiController<T_SE_TRAIN_RECORD_REPORT>
  {
    /// <summary>
    /// 根据条件获取“单位培训完成记录”集合
    /// </summary>
    [HttpPost]
    [Route("Entities")]
    public JsonActionResult<IEnumerable<T_SE_TRAIN_RECORD_REPORT>> Entities([FromBody] KeywordFilter filter)
    {
      // The JSON body becomes a KeywordFilter, which WitEntities receives as is.
      return base.WitEntities(filter: filter);
    }

    /// <summary>
    /// 根据条件获取“单位培训完成记录”集合，并按照名称排序
    /// </summary>
    [HttpPost]
    [Route("OrderEntities")]
    public JsonActionResult<IEnumerable<T_SE_TRAIN_RECORD_REPORT>> OrderEntities([FromBody] KeywordFilter filter)
    {
      return base.WitOrderEntities(filter: filter);
    }

    /// <summary>
    /// 根据条件获取“单位培训完成记录”的分页集合
    /// </summary>
    [HttpPost]
    [Route("Paged")]
    public PagedActionResult<T_SE_TRAIN_RECORD_REPORT> Paged([FromBody] KeywordPageFilter pageFilter)
    {
      // Paging parameters travel in the KeywordPageFilter body, and the page is returned wrapped
      // in a PagedActionResult.
      return base.WitPaged(pageFilter: pageFilter);
    }
    /// <summary>
    /// 根据条件获取“单位培训完成记录”的分页集合,并按照名称排序
    /// </summary>
    [HttpPost]
    [Route("OrderPaged")]
    public PagedActionResult<T_SE_TRAIN_RECORD_REPORT> OrderPaged([FromBody] KeywordPageFilter pageFilter)
    {
      // Identical to Paged apart from calling WitOrderPaged, which decides any ordering.
      return base.WitOrderPaged(pageFilter: pageFilter);
    }

    /// <summary>
    /// 根据编号删除“单位培训完成记录”
    /// </summary>
    [HttpGet]
    [Route("Delete")]
    public JsonActionResult<bool> Delete(string id)
    {
      // Bound from the query string because this is a GET route, for example Delete?id=…. The id
      // is not checked here.
      return base.WitRealDelete(id);
    }

    /// <summary>
    /// 更新“单位培训完成记录”
    /// </summary>
    [HttpPost]
    [Route("Update")]
    public JsonActionResult<bool> Update([FromBody] T_SE_TRAIN_RECORD_REPORT entity)
    {
      // The entity deserialized from the body is passed straight to WitUpdate.
      return base.WitUpdate(entity);
    }

    /// <summary>
    /// 批量更新“单位培训完成记录”
    /// </summary>
    [HttpPost]
    [Route("BatchUpdate")]
    public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_SE_TRAIN_RECORD_REPORT> entity)
    {
      // Only the Data member of the wrapper is forwarded. A null body yields null rather than an
      // exception here.
      return base.WitBantchUpdate(entity?.Data);
    }

    /// <summary>
    /// 批量删除“单位培训完成记录”
    /// </summary>
    [HttpGet]
    [Route("BatchDelete")]
    public JsonActionResult<bool> BatchDelete(string ids)
    {
      return base.WitRealBatchDelete(ids);
    }

    /// <summary>
    /// 根据查询条件获取“单位培训完成记录”
    /// </summary>
    [HttpPost]
    [Route("Get")]
    public JsonActionResult<T_SE_TRAIN_RECORD_REPORT> Get([FromBody] KeywordFilter filter)
    {
      // Returns a single record chosen by WitEntity using the same KeywordFilter as Entities.
      return base.WitEntity(filter: filter);
    }
  }
}
