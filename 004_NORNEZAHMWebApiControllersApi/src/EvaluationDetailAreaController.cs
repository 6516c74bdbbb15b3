/*
 * Serves T_HM_EVALUATION_DETAIL_AREA records over HTTP under api/HM/EvaluationDetailArea. Each
 * action passes its bound request data straight to a matching method of the AuthorizeApiController
 * base and returns that method's result. Query actions read a JSON filter body and pass null as
 * the first argument, and delete actions read ids from the query string.
 */
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;

using Microsoft.AspNetCore.Mvc;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    /// <summary>
    /// 实施人员自评区域级控制器
    /// </summary>
	[Route("api/HM/EvaluationDetailArea")]
    public class EvaluationDetailAreaController : AuthorizeApiController<T_HM_EVALUATION_DETAIL_AREA>
    {
        #region 重写API方法

        /// <summary>
        /// 获取数据集合
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns>返回数据集</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_EVALUATION_DETAIL_AREA>> Entities([FromBody] KeywordFilter filter)
        {
            // POST api/HM/EvaluationDetailArea/Entities binds the body to a KeywordFilter, and
            // WitEntities builds the returned collection.
            return base.WitEntities(null, filter);
        }

        /// <summary>
        /// 获取数据集合（并排序）
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns>返回数据集</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_EVALUATION_DETAIL_AREA>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Takes the same inputs as Entities, and any ordering is applied inside
            // WitOrderEntities rather than here.
            return base.WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 获取数据集合（分页）
        /// </summary>
        /// <param name="pageFilter">过滤器</param>
        /// <returns>返回数据集</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_EVALUATION_DETAIL_AREA> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // This paging variant returns a PagedActionResult rather than a JsonActionResult,
            // built by WitPaged from the KeywordPageFilter.
            return base.WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 获取数据集合（并排序分页）
        /// </summary>
        /// <param name="pageFilter">过滤器</param>
        /// <returns>返回数据集</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_EVALUATION_DETAIL_AREA> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Combines ordering and paging by delegating to WitOrderPaged, with the same null
            // first argument as the other queries.
            return base.WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 删除自评区域数据
        /// </summary>
        /// <returns>返回删除结果</returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // GET reads the id from the request, e.g. .../Delete?id=x, and passes it to
            // WitRealDelete without any check here, even when it is null or empty.
            return base.WitRealDelete(id);
        }

        /// <summary>
        /// 修改自评区域数据
        /// </summary>
        /// <param name="entity">要修改自评区域</param>
        /// <returns>返回修改结果</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_HM_EVALUATION_DETAIL_AREA? entity)
        {
            // A missing or null body is not rejected here; WitUpdate receives it as bound, and its
            // bool result is returned.
            return base.WitUpdate(entity);
        }

        /// <summary>
        /// 批量修改自评区域数据
        /// </summary>
        /// <param name="entity">要修改的自评区域</param>
        /// <returns>返回修改结果</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_HM_EVALUATION_DETAIL_AREA>? entity)
        {
            // Only the wrapper's Data is forwarded; with no body, entity?.Data evaluates to null,
            // so WitBantchUpdate receives null.
            return base.WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除指定编号的自评区域根据编号
        /// </summary>
        /// <param name="ids">要批量删除自评区域Id合集，多个间用英文逗号隔开</param>
        /// <returns>返回批量删除结果</returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The ids string is not split here; WitRealBatchDelete receives it whole, for example
            // "a,b,c".
            return base.WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 根据条件获取一个自评区域
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns>返回一个符合条件的自评区域</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_HM_EVALUATION_DETAIL_AREA> Get([FromBody] KeywordFilter filter)
        {
            // Returns the single record that WitEntity yields for the filter, using null as the
            // first argument like the list queries.
            return base.WitEntity(null, filter);
        }
        #endregion
    }
}
