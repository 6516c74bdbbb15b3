/*
 * Provides HTTP endpoints under api/HM/EvaluateRequirement for T_HM_EVALUATE_REQUIREMENT records
 * by delegating each action to one inherited Wit* helper. Filter and page-filter reads come in as
 * POST bodies. Delete and BatchDelete are GETs that read ids from the query string. Nothing is
 * stored on the controller, so requests are independent of one another and of their order.
 */
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.HM.WebApi.Controllers.Api;

/// <summary>
/// 评价要求
/// </summary>
[Route("api/HM/EvaluateRequirement")]
public class EvaluateRequirementController : AuthorizeApiController<T_HM_EVALUATE_REQUIREMENT>
{
    #region 获取数据集合========================================================================

    /// <summary>
    /// 获取数据集合
    /// </summary>
    /// <returns>数据列表，HttpCode≠200或异常时返回null</returns>
    /// <response code="200">成功返回数据列表，无数据时返回空列表</response>
    [HttpPost("Entities")]
    public JsonActionResult<IEnumerable<T_HM_EVALUATE_REQUIREMENT>> Entities([FromBody] KeywordFilter filter)
    {
        // Forwards the JSON-bound KeywordFilter unchanged to WitEntities, so no extra conditions
        // are added in this action.
        return WitEntities(filter: filter);
    }

    /// <summary>
    /// 获取排序数据集合
    /// </summary>
    /// <returns>数据列表，HttpCode≠200或异常时返回null</returns>
    /// <response code="200">成功返回数据列表，无数据时返回空列表</response>
    [HttpPost("OrderEntities")]
    public JsonActionResult<IEnumerable<T_HM_EVALUATE_REQUIREMENT>> OrderEntities([FromBody] KeywordFilter filter)
    {
        // Accepts the same body as Entities; the only change is the call to WitOrderEntities.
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
    public PagedActionResult<T_HM_EVALUATE_REQUIREMENT> Paged([FromBody] KeywordPageFilter pageFilter)
    {
        // The KeywordPageFilter body, with its paging values, goes directly to WitPaged, and its
        // result is returned as is.
        return WitPaged(pageFilter: pageFilter);
    }

    /// <summary>
    /// 获取排序数据分页集合
    /// </summary>
    /// <returns>数据实体，HttpCode≠200或异常时返回null</returns>
    /// <response code="200">成功返回数据实体</response>
    [HttpPost("OrderPaged")]
    public PagedActionResult<T_HM_EVALUATE_REQUIREMENT> OrderPaged([FromBody] KeywordPageFilter pageFilter)
    {
        // Same body as Paged but handled by WitOrderPaged, so clients can swap routes freely.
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
        // id binds from the query string because the route template lacks an {id} segment, e.g.
        // .../Delete?id=abc.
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
    public JsonActionResult<bool> Update([FromBody] T_HM_EVALUATE_REQUIREMENT entity)
    {
        // The posted entity is passed whole to WitUpdate, which covers both the add and the update
        // case of this route.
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
    public JsonActionResult<bool> BatchUpdate([FromBody] BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_HM_EVALUATE_REQUIREMENT> entity)
    {
        // The null-conditional sends null onward for a null body instead of throwing, and only
        // Data is forwarded.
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
        // The raw ids string from the query is forwarded unsplit; this action applies no parsing
        // or checks.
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
    public JsonActionResult<T_HM_EVALUATE_REQUIREMENT> Get([FromBody] KeywordFilter filter)
    {
        // Reuses the Entities filter body but returns one record through WitEntity.
        return WitEntity(filter: filter);
    }

    #endregion============================================================================

}
