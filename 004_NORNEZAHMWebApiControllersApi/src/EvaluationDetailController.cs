/*
 * Exposes T_HM_EVALUATION_DETAIL records at api/HM/EvaluationDetail. Every action is one call into
 * the generic AuthorizeApiController base, and its result is returned unchanged. Filters and
 * entities arrive as JSON bodies on POST, and ids arrive as query parameters on GET. The class
 * declares no fields, so its actions carry no state between calls.
 */
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;

using Microsoft.AspNetCore.Mvc;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    /// <summary>
    /// 实施人员自评明细控制器
    /// </summary>
	[Route("api/HM/EvaluationDetail")]
    public class EvaluationDetailController : AuthorizeApiController<T_HM_EVALUATION_DETAIL>
    {
        #region 重写API方法

        /// <summary>
        /// 获取数据集合
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns>返回数据集</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_EVALUATION_DETAIL>> Entities([FromBody] KeywordFilter filter)
        {
            // The POST body becomes a KeywordFilter, and WitEntities receives null plus that
            // filter and supplies the list sent back.
            return base.WitEntities(null, filter);
        }

        /// <summary>
        /// 获取数据集合（并排序）
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns>返回数据集</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_EVALUATION_DETAIL>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Identical to Entities except that the call goes to WitOrderEntities, which decides
            // the ordering.
            return base.WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 获取数据集合（分页）
        /// </summary>
        /// <param name="pageFilter">过滤器</param>
        /// <returns>返回数据集</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_EVALUATION_DETAIL> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Returns a PagedActionResult produced by WitPaged; the page settings travel inside
            // the KeywordPageFilter body.
            return base.WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 获取数据集合（并排序分页）
        /// </summary>
        /// <param name="pageFilter">过滤器</param>
        /// <returns>返回数据集</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_EVALUATION_DETAIL> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // The ordered page comes from WitOrderPaged, called with the same null leading
            // argument used by every query here.
            return base.WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 删除自评明细数据
        /// </summary>
        /// <returns>返回删除结果</returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // For a request such as .../Delete?id=x, that string goes to WitRealDelete with no
            // local validation.
            return base.WitRealDelete(id);
        }

        /// <summary>
        /// 修改自评明细数据
        /// </summary>
        /// <param name="entity">要修改自评明细</param>
        /// <returns>返回修改结果</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_HM_EVALUATION_DETAIL? entity)
        {
            // The nullable entity is passed through as bound, so an empty body reaches WitUpdate
            // as null.
            return base.WitUpdate(entity);
        }

        /// <summary>
        /// 批量修改自评明细数据
        /// </summary>
        /// <param name="entity">要修改的自评明细</param>
        /// <returns>返回修改结果</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_HM_EVALUATION_DETAIL>? entity)
        {
            // The null-conditional access means an absent wrapper sends null to WitBantchUpdate,
            // not an empty list.
            return base.WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除指定编号的自评明细根据编号
        /// </summary>
        /// <param name="ids">要批量删除自评明细Id合集，多个间用英文逗号隔开</param>
        /// <returns>返回批量删除结果</returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The comma-separated ids are forwarded as one string; any splitting happens in
            // WitRealBatchDelete.
            return base.WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 根据条件获取一个自评明细
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns>返回一个符合条件的自评明细</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_HM_EVALUATION_DETAIL> Get([FromBody] KeywordFilter filter)
        {
            // The lookup of a single record uses WitEntity with null and the filter, mirroring the
            // list endpoints.
            return base.WitEntity(null, filter);
        }
        #endregion
    }
}
