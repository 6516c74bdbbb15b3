/*
 * Routes api/HM/EvaluateResultFile requests for T_HM_EVALUATE_RESULT_FILE records to helpers
 * inherited from AuthorizeApiController<T>. Each action is a one-line pass-through from the bound
 * input to a Wit* call, with no state kept between requests. Read endpoints use POST with
 * KeywordFilter or KeywordPageFilter bodies. Deletes use GET with query-string ids.
 */
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.HM.WebApi.Controllers.Api;

/// <summary>
/// 评价结果文件
/// </summary>
[Route("api/HM/EvaluateResultFile")]
public class EvaluateResultFileController : AuthorizeApiController<T_HM_EVALUATE_RESULT_FILE>
{
    #region 获取数据集合========================================================================

    /// <summary>
    /// 获取数据集合
    /// </summary>
    /// <returns>数据列表，HttpCode≠200或异常时返回null</returns>
    /// <response code="200">成功返回数据列表，无数据时返回空列表</response>
    [HttpPost("Entities")]
    public JsonActionResult<IEnumerable<T_HM_EVALUATE_RESULT_FILE>> Entities([FromBody] KeywordFilter filter)
    {
        // POST .../Entities forwards the body filter to WitEntities as received, with no
        // conditions added here.
        return WitEntities(filter: filter);
    }

    /// <summary>
    /// 获取排序数据集合
    /// </summary>
    /// <returns>数据列表，HttpCode≠200或异常时返回null</returns>
    /// <response code="200">成功返回数据列表，无数据时返回空列表</response>
    [HttpPost("OrderEntities")]
    public JsonActionResult<IEnumerable<T_HM_EVALUATE_RESULT_FILE>> OrderEntities([FromBody] KeywordFilter filter)
    {
        // Identical body to Entities; WitOrderEntities replaces WitEntities and is the only
        // difference.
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
    public PagedActionResult<T_HM_EVALUATE_RESULT_FILE> Paged([FromBody] KeywordPageFilter pageFilter)
    {
        // WitPaged gets the whole KeywordPageFilter, including its paging values, and its result
        // is returned unchanged.
        return WitPaged(pageFilter: pageFilter);
    }

    /// <summary>
    /// 获取排序数据分页集合
    /// </summary>
    /// <returns>数据实体，HttpCode≠200或异常时返回null</returns>
    /// <response code="200">成功返回数据实体</response>
    [HttpPost("OrderPaged")]
    public PagedActionResult<T_HM_EVALUATE_RESULT_FILE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
    {
        // The ordered twin of Paged: same body type, with WitOrderPaged called instead.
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
        // With no {id} in the route template, id is read from the query string, for example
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
    public JsonActionResult<bool> Update([FromBody] T_HM_EVALUATE_RESULT_FILE entity)
    {
        // The whole entity from the JSON body goes to WitUpdate unchecked, and this one route
        // covers both add and update.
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
    public JsonActionResult<bool> BatchUpdate([FromBody] BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_HM_EVALUATE_RESULT_FILE> entity)
    {
        // A null body makes entity?.Data null rather than throwing here, and only that Data list
        // is passed on.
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
        // ids is a single query-string value handed over unsplit, and this action does no parsing
        // of its own.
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
    public JsonActionResult<T_HM_EVALUATE_RESULT_FILE> Get([FromBody] KeywordFilter filter)
    {
        // Shares the Entities KeywordFilter body but returns a single entity from WitEntity.
        return WitEntity(filter: filter);
    }

    #endregion============================================================================

}
