/*
 * Exposes HTTP endpoints for T_HM_EVALUATE_RESULT_HAZARD records under
 * api/HM/EvaluateResultHazard, with each action adding its own segment, e.g. POST
 * api/HM/EvaluateResultHazard/Paged. Each action is a single call to an inherited Wit-prefixed
 * method of AuthorizeApiController, so this class holds no state and does no work of its own.
 * Delete and BatchDelete are GET actions that read keys from the query string; the rest take JSON
 * bodies.
 */
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq.Expressions;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.HM.WebApi.Controllers.Api;

/// <summary>
/// 风险评许结果_危险源 业务处理
/// </summary>
[Route("api/HM/EvaluateResultHazard")]
public class EvaluateResultHazardController : AuthorizeApiController<T_HM_EVALUATE_RESULT_HAZARD>
{
    /// <summary>
    /// 获取列表
    /// </summary>
    /// <param name="filter">过滤条件</param>
    /// <returns>返回实体</returns>
    [HttpPost]
    [Route("Entities")]
    public JsonActionResult<IEnumerable<T_HM_EVALUATE_RESULT_HAZARD>> Entities([FromBody] KeywordFilter filter)
    {
        // Passes null as the first argument and the body filter unchanged, returning whatever list
        // WitEntities builds.
        return WitEntities(null, filter);
    }

    /// <summary>
    /// 获取列表(排序)
    /// </summary>
    /// <param name="filter">过滤条件</param>
    /// <returns>返回实体</returns>
    [HttpPost]
    [Route("OrderEntities")]
    public JsonActionResult<IEnumerable<T_HM_EVALUATE_RESULT_HAZARD>> OrderEntities([FromBody] KeywordFilter filter)
    {
        // Takes the same inputs as Entities, but calls WitOrderEntities, so any ordering happens
        // there.
        return WitOrderEntities(null, filter);
    }

    /// <summary>
    /// 搜索分页
    /// </summary>
    /// <param name="pageFilter">过滤条件</param>
    /// <returns>返回实体</returns>
    [HttpPost]
    [Route("Paged")]
    public PagedActionResult<T_HM_EVALUATE_RESULT_HAZARD> Paged([FromBody] KeywordPageFilter pageFilter)
    {
        // The page request rides in KeywordPageFilter, and the result is a PagedActionResult from
        // WitPaged rather than a plain list.
        return WitPaged(null, pageFilter);
    }

    /// <summary>
    /// 搜索分页(排序)
    /// </summary>
    /// <param name="pageFilter">过滤条件</param>
    /// <returns>返回实体</returns>
    [HttpPost]
    [Route("OrderPaged")]
    public PagedActionResult<T_HM_EVALUATE_RESULT_HAZARD> OrderPaged([FromBody] KeywordPageFilter pageFilter)
    {
        // Paged counterpart of OrderEntities, with the same null first argument.
        return WitOrderPaged(null, pageFilter);
    }

    /// <summary>
    /// 删除
    /// </summary>
    /// <returns>返回状态</returns>
    [HttpGet]
    [Route("Delete")]
    public JsonActionResult<bool> Delete(string id)
    {
        // Because the action is HttpGet, id binds from the query string; the boolean comes
        // straight from WitRealDelete.
        return WitRealDelete(id);
    }

    /// <summary>
    /// 保存
    /// </summary>
    /// <returns>返回状态</returns>
    [HttpPost]
    [Route("Update")]
    public JsonActionResult<bool> Update([FromBody] T_HM_EVALUATE_RESULT_HAZARD entity)
    {
       // The explicit type argument is the controller's own entity type.
       return WitUpdate<T_HM_EVALUATE_RESULT_HAZARD>(entity);
    }

    /// <summary>
    /// 保存
    /// </summary>
    /// <returns>返回状态</returns>
    [HttpPost]
    [Route("BatchUpdate")]
    public JsonActionResult<bool> BatchUpdate([FromBody] BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_HM_EVALUATE_RESULT_HAZARD> entity)
    {
        // The null-conditional stops a missing body from throwing here; only Data is forwarded.
        return WitBantchUpdate(entity?.Data);
    }

    /// <summary>
    /// 批量删除
    /// </summary>
    /// <param name="ids">主键数组</param>
    /// <returns>返回状态</returns>
    [HttpGet]
    [Route("BatchDelete")]
    public JsonActionResult<bool> BatchDelete(string ids)
    {
        // ids is one query-string value, and turning it into separate keys is left to
        // WitRealBatchDelete.
        return WitRealBatchDelete(ids);
    }

    /// <summary>
    /// 获取实体
    /// </summary>
    /// <returns>返回实体</returns>
    [HttpPost]
    [Route("Get")]
    public JsonActionResult<T_HM_EVALUATE_RESULT_HAZARD> Get([FromBody] KeywordFilter filter)
    {
        // Uses the same filter shape as Entities, but returns a single entity through WitEntity.
        return WitEntity(null, filter);
    }
}
