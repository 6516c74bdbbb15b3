/*
 * Gives T_HM_EVALUATE_RESULT_HAZARD_ENGINEERING_MEASURES its HTTP surface at
 * api/HM/EvaluateResultHazardEngineeringMeasures, adding per-action segments such as OrderPaged.
 * Each action binds its input and returns the result of one inherited Wit-prefixed method from
 * AuthorizeApiController. No state is kept here, and no call order is needed between actions.
 * Reads and saves use POST with JSON bodies, while deletes use GET with query-string keys.
 */
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.Utility;
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq.Expressions;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.HM.WebApi.Controllers.Api;

/// <summary>
/// 风险评许结果_危险源 工程技术措施 业务处理
/// </summary>
[Route("api/HM/EvaluateResultHazardEngineeringMeasures")]
public class EvaluateResultHazardEngineeringMeasuresController : AuthorizeApiController<T_HM_EVALUATE_RESULT_HAZARD_ENGINEERING_MEASURES>
{
    /// <summary>
    /// 获取列表
    /// </summary>
    /// <param name="filter">过滤条件</param>
    /// <returns>返回实体</returns>
    [HttpPost]
    [Route("Entities")]
    public JsonActionResult<IEnumerable<T_HM_EVALUATE_RESULT_HAZARD_ENGINEERING_MEASURES>> Entities([FromBody] KeywordFilter filter)
    {
        // Forwards the body filter with a null first argument to WitEntities.
        return WitEntities(null, filter);
    }

    /// <summary>
    /// 获取列表(排序)
    /// </summary>
    /// <param name="filter">过滤条件</param>
    /// <returns>返回实体</returns>
    [HttpPost]
    [Route("OrderEntities")]
    public JsonActionResult<IEnumerable<T_HM_EVALUATE_RESULT_HAZARD_ENGINEERING_MEASURES>> OrderEntities([FromBody] KeywordFilter filter)
    {
        // Same arguments as Entities, but WitOrderEntities produces the result.
        return WitOrderEntities(null, filter);
    }

    /// <summary>
    /// 搜索分页
    /// </summary>
    /// <param name="pageFilter">过滤条件</param>
    /// <returns>返回实体</returns>
    [HttpPost]
    [Route("Paged")]
    public PagedActionResult<T_HM_EVALUATE_RESULT_HAZARD_ENGINEERING_MEASURES> Paged([FromBody] KeywordPageFilter pageFilter)
    {
        // The KeywordPageFilter drives WitPaged, whose PagedActionResult is returned unchanged.
        return WitPaged(null, pageFilter);
    }

    /// <summary>
    /// 搜索分页(排序)
    /// </summary>
    /// <param name="pageFilter">过滤条件</param>
    /// <returns>返回实体</returns>
    [HttpPost]
    [Route("OrderPaged")]
    public PagedActionResult<T_HM_EVALUATE_RESULT_HAZARD_ENGINEERING_MEASURES> OrderPaged([FromBody] KeywordPageFilter pageFilter)
    {
        // Counterpart of Paged, using WitOrderPaged with the same null first argument.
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
        // id is taken from the query string of the GET request and handed to WitRealDelete.
        return WitRealDelete(id);
    }

    /// <summary>
    /// 保存
    /// </summary>
    /// <returns>返回状态</returns>
    [HttpPost]
    [Route("Update")]
    public JsonActionResult<bool> Update([FromBody] T_HM_EVALUATE_RESULT_HAZARD_ENGINEERING_MEASURES entity)
    {
       // WitUpdate is called with the controller's own entity type as its generic argument.
       return WitUpdate<T_HM_EVALUATE_RESULT_HAZARD_ENGINEERING_MEASURES>(entity);
    }

    /// <summary>
    /// 保存
    /// </summary>
    /// <returns>返回状态</returns>
    [HttpPost]
    [Route("BatchUpdate")]
    public JsonActionResult<bool> BatchUpdate([FromBody] BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_HM_EVALUATE_RESULT_HAZARD_ENGINEERING_MEASURES> entity)
    {
        // entity?.Data avoids a null dereference here when the body is absent, and the batch
        // wrapper's Data is all that WitBantchUpdate sees.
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
        // All keys arrive in the single ids string, which WitRealBatchDelete has to interpret.
        return WitRealBatchDelete(ids);
    }

    /// <summary>
    /// 获取实体
    /// </summary>
    /// <returns>返回实体</returns>
    [HttpPost]
    [Route("Get")]
    public JsonActionResult<T_HM_EVALUATE_RESULT_HAZARD_ENGINEERING_MEASURES> Get([FromBody] KeywordFilter filter)
    {
        // Same filter as Entities, but the answer is one entity from WitEntity.
        return WitEntity(null, filter);
    }
}
