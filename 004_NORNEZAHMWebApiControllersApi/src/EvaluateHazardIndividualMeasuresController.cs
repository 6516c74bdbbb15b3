/*
 * Exposes list, paged, single-record, update and delete endpoints under
 * api/HM/EvaluateHazardIndividualMeasures for T_HM_EVALUATE_HAZARD_INDIVIDUAL_MEASURES. Every
 * action does nothing but forward its bound input to an inherited Wit* helper. Any change in
 * behavior therefore belongs in those helpers, which the sibling controllers share. List and
 * lookup reads take a KeywordFilter body and paged reads take a KeywordPageFilter body.
 */
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.HM.WebApi.Controllers.Api;

/// <summary>
/// 评价个体劳动防护
/// </summary>
[Route("api/HM/EvaluateHazardIndividualMeasures")]
public class EvaluateHazardIndividualMeasuresController : AuthorizeApiController<T_HM_EVALUATE_HAZARD_INDIVIDUAL_MEASURES>
{
    #region 获取数据集合========================================================================

    /// <summary>
    /// 获取数据集合
    /// </summary>
    /// <returns>数据列表，HttpCode≠200或异常时返回null</returns>
    /// <response code="200">成功返回数据列表，无数据时返回空列表</response>
    [HttpPost("Entities")]
    public JsonActionResult<IEnumerable<T_HM_EVALUATE_HAZARD_INDIVIDUAL_MEASURES>> Entities([FromBody] KeywordFilter filter)
    {
        // POST .../Entities hands the body filter straight to WitEntities with no extra conditions
        // applied here.
        return WitEntities(filter: filter);
    }

    /// <summary>
    /// 获取排序数据集合
    /// </summary>
    /// <returns>数据列表，HttpCode≠200或异常时返回null</returns>
    /// <response code="200">成功返回数据列表，无数据时返回空列表</response>
    [HttpPost("OrderEntities")]
    public JsonActionResult<IEnumerable<T_HM_EVALUATE_HAZARD_INDIVIDUAL_MEASURES>> OrderEntities([FromBody] KeywordFilter filter)
    {
        // Identical input to Entities, and only the helper differs: WitOrderEntities instead of
        // WitEntities.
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
    public PagedActionResult<T_HM_EVALUATE_HAZARD_INDIVIDUAL_MEASURES> Paged([FromBody] KeywordPageFilter pageFilter)
    {
        // The paging values travel inside the KeywordPageFilter body, and the result from WitPaged
        // is returned untouched.
        return WitPaged(pageFilter: pageFilter);
    }

    /// <summary>
    /// 获取排序数据分页集合
    /// </summary>
    /// <returns>数据实体，HttpCode≠200或异常时返回null</returns>
    /// <response code="200">成功返回数据实体</response>
    [HttpPost("OrderPaged")]
    public PagedActionResult<T_HM_EVALUATE_HAZARD_INDIVIDUAL_MEASURES> OrderPaged([FromBody] KeywordPageFilter pageFilter)
    {
        // The ordered counterpart of Paged: same body type, with WitOrderPaged in place of
        // WitPaged.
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
        // This is a GET whose id comes from the query string because the route has no {id}
        // segment, for example .../Delete?id=abc.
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
    public JsonActionResult<bool> Update([FromBody] T_HM_EVALUATE_HAZARD_INDIVIDUAL_MEASURES entity)
    {
        // A single entity from the JSON body is passed whole to WitUpdate, and no fields are
        // checked or altered first.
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
    public JsonActionResult<bool> BatchUpdate([FromBody] BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_HM_EVALUATE_HAZARD_INDIVIDUAL_MEASURES> entity)
    {
        // entity?.Data avoids a null dereference when the body binds to null, and only the Data
        // collection reaches WitBantchUpdate.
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
        // The whole ids string is handed to WitRealBatchDelete as received, with no splitting or
        // validation in this action.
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
    public JsonActionResult<T_HM_EVALUATE_HAZARD_INDIVIDUAL_MEASURES> Get([FromBody] KeywordFilter filter)
    {
        // Shares the KeywordFilter body with Entities but yields a single record via WitEntity.
        return WitEntity(filter: filter);
    }

    #endregion============================================================================

}
