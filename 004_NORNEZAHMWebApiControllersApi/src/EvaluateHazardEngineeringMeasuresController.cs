/*
 * Serves HTTP endpoints under api/HM/EvaluateHazardEngineeringMeasures for
 * T_HM_EVALUATE_HAZARD_ENGINEERING_MEASURES records. Each action is a single call into a helper
 * inherited from AuthorizeApiController<T>. Reads are POSTs with a JSON filter body. Single and
 * batch deletes are GETs with their ids in the query string. The controller keeps no state and
 * needs no call order.
 */
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.HM.WebApi.Controllers.Api;

/// <summary>
/// 评价工程措施
/// </summary>
[Route("api/HM/EvaluateHazardEngineeringMeasures")]
public class EvaluateHazardEngineeringMeasuresController : AuthorizeApiController<T_HM_EVALUATE_HAZARD_ENGINEERING_MEASURES>
{
    #region 获取数据集合========================================================================

    /// <summary>
    /// 获取数据集合
    /// </summary>
    /// <returns>数据列表，HttpCode≠200或异常时返回null</returns>
    /// <response code="200">成功返回数据列表，无数据时返回空列表</response>
    [HttpPost("Entities")]
    public JsonActionResult<IEnumerable<T_HM_EVALUATE_HAZARD_ENGINEERING_MEASURES>> Entities([FromBody] KeywordFilter filter)
    {
        // The KeywordFilter from the JSON body goes unchanged to WitEntities, so this action adds
        // no filtering of its own.
        return WitEntities(filter: filter);
    }

    /// <summary>
    /// 获取排序数据集合
    /// </summary>
    /// <returns>数据列表，HttpCode≠200或异常时返回null</returns>
    /// <response code="200">成功返回数据列表，无数据时返回空列表</response>
    [HttpPost("OrderEntities")]
    public JsonActionResult<IEnumerable<T_HM_EVALUATE_HAZARD_ENGINEERING_MEASURES>> OrderEntities([FromBody] KeywordFilter filter)
    {
        // Takes the same body as Entities and differs only in calling WitOrderEntities, so any
        // ordering rule lives in that helper.
        return WitOrderEntities(filter: filter);
    }

    #endregion============================================================================

    #region 获取数据分页集合========================================================================

    /// <summary>
    /// 获取数据分页集合
    /// </summary>
    /// <returns>数据实体，HttpCode≠200或异常时返回null</returns>
    /// <response code="200">成功返回数据实体</response>
    [HttpPost("Paged")]
    public PagedActionResult<T_HM_EVALUATE_HAZARD_ENGINEERING_MEASURES> Paged([FromBody] KeywordPageFilter pageFilter)
    {
        // The KeywordPageFilter body, with its paging fields, goes straight to WitPaged, and its
        // PagedActionResult is returned as is.
        return WitPaged(pageFilter: pageFilter);
    }

    /// <summary>
    /// 获取排序数据分页集合
    /// </summary>
    /// <returns>数据实体，HttpCode≠200或异常时返回null</returns>
    /// <response code="200">成功返回数据实体</response>
    [HttpPost("OrderPaged")]
    public PagedActionResult<T_HM_EVALUATE_HAZARD_ENGINEERING_MEASURES> OrderPaged([FromBody] KeywordPageFilter pageFilter)
    {
        // Mirrors Paged but calls WitOrderPaged, so a client can switch routes without changing
        // the request body.
        return WitOrderPaged(pageFilter: pageFilter);
    }

    #endregion========================================================================

    #region 删除数据========================================================================

    /// <summary>
    /// 删除数据
    /// </summary>
    /// <returns>成功或失败</returns>
    /// <response code="200">成功或失败</response>
    [HttpGet("Delete")]
    public JsonActionResult<bool> Delete(string id)
    {
        // The route template has no {id}, so id binds from the query string, e.g.
        // .../Delete?id=abc, and is forwarded unchecked.
        return WitRealDelete(id);
    }
    #endregion============================================================================

    #region 新增/更新数据========================================================================

    /// <summary>
    /// 新增/更新数据
    /// </summary>
    /// <returns>成功或失败</returns>
    /// <response code="200">成功或失败</response>
    [HttpPost("Update")]
    public JsonActionResult<bool> Update([FromBody] T_HM_EVALUATE_HAZARD_ENGINEERING_MEASURES entity)
    {
        // One route serves both add and update, and this action does not inspect the entity to
        // choose between them.
        return WitUpdate(entity);
    }
    #endregion============================================================================

    #region 批量新增/更新数据========================================================================
    /// <summary>
    /// 批量新增/更新数据
    /// </summary>
    /// <returns>成功或失败</returns>
    /// <response code="200">成功或失败</response>
    [HttpPost("BatchUpdate")]
    public JsonActionResult<bool> BatchUpdate([FromBody] BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_HM_EVALUATE_HAZARD_ENGINEERING_MEASURES> entity)
    {
        // The null-conditional turns a null body into a null argument instead of an exception
        // here, and only the Data list is forwarded.
        return WitBantchUpdate(entity?.Data);
    }

    #endregion============================================================================

    #region 批量删除数据========================================================================

    /// <summary>
    /// 批量删除数据
    /// </summary>
    /// <returns>成功或失败</returns>
    /// <response code="200">成功或失败</response>
    [HttpGet("BatchDelete")]
    public JsonActionResult<bool> BatchDelete(string ids)
    {
        // ids arrives as one query-string value and is forwarded unsplit; this action does not
        // parse it into separate ids.
        return WitRealBatchDelete(ids);
    }
    #endregion============================================================================

    #region 获取数据========================================================================

    /// <summary>
    /// 获取数据
    /// </summary>
    /// <returns>数据实体，HttpCode≠200或异常时返回null</returns>
    /// <response code="200">成功返回数据实体</response>
    [HttpPost("Get")]
    public JsonActionResult<T_HM_EVALUATE_HAZARD_ENGINEERING_MEASURES> Get([FromBody] KeywordFilter filter)
    {
        // Uses the same KeywordFilter body as Entities but returns one entity through WitEntity
        // rather than a list.
        return WitEntity(filter: filter);
    }

    #endregion============================================================================

}
