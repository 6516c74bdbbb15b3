/*
 * Maps routes under api/HM/EvaluateHazardManagementMeasures onto helpers inherited from
 * AuthorizeApiController<T_HM_EVALUATE_HAZARD_MANAGEMENT_MEASURES>. Control passes straight from
 * model binding to one Wit* call per action, and that call's result is returned unchanged. Reads
 * bind JSON filter bodies. Deletes bind id strings from the query string. No state is held and no
 * call order is required.
 */
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.HM.WebApi.Controllers.Api;

/// <summary>
/// 评价管理措施
/// </summary>
[Route("api/HM/EvaluateHazardManagementMeasures")]
public class EvaluateHazardManagementMeasuresController : AuthorizeApiController<T_HM_EVALUATE_HAZARD_MANAGEMENT_MEASURES>
{
    #region 获取数据集合========================================================================

    /// <summary>
    /// 获取数据集合
    /// </summary>
    /// <returns>数据列表，HttpCode≠200或异常时返回null</returns>
    /// <response code="200">成功返回数据列表，无数据时返回空列表</response>
    [HttpPost("Entities")]
    public JsonActionResult<IEnumerable<T_HM_EVALUATE_HAZARD_MANAGEMENT_MEASURES>> Entities([FromBody] KeywordFilter filter)
    {
        // The body filter is forwarded as is to WitEntities, so this action performs no keyword
        // handling of its own.
        return WitEntities(filter: filter);
    }

    /// <summary>
    /// 获取排序数据集合
    /// </summary>
    /// <returns>数据列表，HttpCode≠200或异常时返回null</returns>
    /// <response code="200">成功返回数据列表，无数据时返回空列表</response>
    [HttpPost("OrderEntities")]
    public JsonActionResult<IEnumerable<T_HM_EVALUATE_HAZARD_MANAGEMENT_MEASURES>> OrderEntities([FromBody] KeywordFilter filter)
    {
        // Same request shape as Entities; choosing WitOrderEntities is the only difference between
        // the two routes.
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
    public PagedActionResult<T_HM_EVALUATE_HAZARD_MANAGEMENT_MEASURES> Paged([FromBody] KeywordPageFilter pageFilter)
    {
        // WitPaged receives the whole KeywordPageFilter, including its paging fields, and its
        // result is returned directly.
        return WitPaged(pageFilter: pageFilter);
    }

    /// <summary>
    /// 获取排序数据分页集合
    /// </summary>
    /// <returns>数据实体，HttpCode≠200或异常时返回null</returns>
    /// <response code="200">成功返回数据实体</response>
    [HttpPost("OrderPaged")]
    public PagedActionResult<T_HM_EVALUATE_HAZARD_MANAGEMENT_MEASURES> OrderPaged([FromBody] KeywordPageFilter pageFilter)
    {
        // Mirrors Paged, with WitOrderPaged swapped in, so both routes accept an identical body.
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
        // Without an {id} in the route, id binds from the query string, e.g. .../Delete?id=abc,
        // and reaches WitRealDelete unchanged.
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
    public JsonActionResult<bool> Update([FromBody] T_HM_EVALUATE_HAZARD_MANAGEMENT_MEASURES entity)
    {
        // Add and update share this route, and the entity is forwarded without this action
        // deciding which one applies.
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
    public JsonActionResult<bool> BatchUpdate([FromBody] BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_HM_EVALUATE_HAZARD_MANAGEMENT_MEASURES> entity)
    {
        // A null body yields null passed onward through the null-conditional instead of a throw
        // here, and only the Data list is sent.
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
        // ids is one raw query-string value that this action never splits, so its format is
        // whatever WitRealBatchDelete accepts.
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
    public JsonActionResult<T_HM_EVALUATE_HAZARD_MANAGEMENT_MEASURES> Get([FromBody] KeywordFilter filter)
    {
        // Takes the KeywordFilter used by Entities but returns a single entity from WitEntity.
        return WitEntity(filter: filter);
    }

    #endregion============================================================================

}
