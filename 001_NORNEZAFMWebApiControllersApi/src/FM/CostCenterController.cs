/*
 * Maps routes under api/FM/CostCenter onto generic helpers for T_FM_COST_CENTER, and each action
 * forwards its argument to one inherited Wit method. The class derives from
 * AuthorizeTreeApiController rather than AuthorizeApiController, so every helper it reaches is
 * that base's version. Any handling specific to that base lives there, not in these actions.
 */
using System.Linq.Expressions;
using System.Collections.Generic;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.Utility;
using NORNEZA.BaseData.Domain.Entities.FM;

namespace NORNEZA.FM.WebApi.Controllers.Api.FM
{
  /// <summary>
  /// 成本中心
  /// </summary>
  [Route("api/FM/CostCenter")]
  public class CostCenterController : AuthorizeTreeApiController<T_FM_COST_CENTER>
  {
    #region Post:可匿名方法

    /// <summary>
    /// 获取实体集合
    /// </summary>
    /// <param name="filter"></param>
    /// <returns></returns>
    [HttpPost]
    [Route("Entities")]
    public JsonActionResult<IEnumerable<T_FM_COST_CENTER>> Entities([FromBody]KeywordFilter filter)
    {
      return WitEntities(filter: filter);
    }

    /// <summary>
    /// 获取实体集合
    /// </summary>
    /// <param name="filter"></param>
    /// <returns></returns>
    [HttpPost]
    [Route("OrderEntities")]
    public JsonActionResult<IEnumerable<T_FM_COST_CENTER>> OrderEntities([FromBody]KeywordFilter filter)
    {
      // OrderEntities and OrderPaged differ from Entities and Paged only in the helper they call.
      return WitOrderEntities(filter: filter);
    }

    /// <summary>
    /// 分页获取数据
    /// </summary>
    /// <param name="pageFilter"></param>
    /// <returns></returns>
    [HttpPost]
    [Route("Paged")]
    public PagedActionResult<T_FM_COST_CENTER> Paged([FromBody]KeywordPageFilter pageFilter)
    {
      // The paged reads bind a KeywordPageFilter from the body, unlike the list reads, which take
      // a plain KeywordFilter.
      return WitPaged(filter: pageFilter);
    }


    /// <summary>
    /// 分页获取数据（有排序实体）
    /// </summary>
    /// <param name="pageFilter"></param>
    /// <returns></returns>
    [HttpPost]
    [Route("OrderPaged")]
    public PagedActionResult<T_FM_COST_CENTER> OrderPaged([FromBody]KeywordPageFilter pageFilter)
    {
      return WitOrderPaged(filter: pageFilter);
    }
    #endregion

    #region GET:需要授权方法

    /// <summary>
    /// 删除
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    [HttpGet]
    [Route("Delete")]
    public JsonActionResult<bool> Delete(string id)
    {
      // Delete and BatchDelete are GET actions, so ids come from the query string. BatchDelete
      // passes its ids text to WitRealBatchDelete without splitting it here.
      return WitRealDelete(id);
    }

    /// <summary>
    /// 修改
    /// </summary>
    /// <param name="entity"></param>
    /// <returns></returns>
    [HttpPost]
    [Route("Update")]
    public JsonActionResult<bool> Update([FromBody]T_FM_COST_CENTER entity)
    {
      // The posted cost center is forwarded to WitUpdate as is, with no checks in this action.
      return WitUpdate(entity);
    }

    /// <summary>
    /// 批量删除
    /// </summary>
    /// <param name="ids"></param>
    /// <returns></returns>
    [HttpGet]
    [Route("BatchDelete")]
    public JsonActionResult<bool> BatchDelete(string ids)
    {
      return WitRealBatchDelete(ids);
    }

    /// <summary>
    /// 获取实体
    /// </summary>
    /// <param name="filter"></param>
    /// <returns></returns>
    [HttpPost]
    [Route("Get")]
    public JsonActionResult<T_FM_COST_CENTER> Get([FromBody]KeywordFilter filter)
    {
      // Only the filter argument is named, so WitEntity's other parameters keep their defaults.
      return WitEntity(filter: filter);
    }

    #endregion
  }
}
