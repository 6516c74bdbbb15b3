/*
 * Provides HTTP access to T_HM_EVALUATION_DETAIL_IDENTIFYING records under
 * api/HM/EvaluationDetailIdentifying. The controller only binds requests and forwards them: each
 * action calls one AuthorizeApiController base method and returns its result. List, paged and
 * single-record queries take a JSON filter body and send null as the first argument, and deletes
 * read their ids from the query string.
 */
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;

using Microsoft.AspNetCore.Mvc;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    /// <summary>
    /// 实施人员自评可识别环境控制器
    /// </summary>
	[Route("api/HM/EvaluationDetailIdentifying")]
    public class EvaluationDetailIdentifyingController : AuthorizeApiController<T_HM_EVALUATION_DETAIL_IDENTIFYING>
    {
        #region 重写API方法

        /// <summary>
        /// 获取数据集合
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns>返回数据集</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_EVALUATION_DETAIL_IDENTIFYING>> Entities([FromBody] KeywordFilter filter)
        {
            // POST .../EvaluationDetailIdentifying/Entities: the KeywordFilter from the body is
            // passed with null to WitEntities, whose collection is returned.
            return base.WitEntities(null, filter);
        }

        /// <summary>
        /// 获取数据集合（并排序）
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns>返回数据集</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_EVALUATION_DETAIL_IDENTIFYING>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Same request shape as Entities; WitOrderEntities alone is responsible for any
            // sorting.
            return base.WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 获取数据集合（分页）
        /// </summary>
        /// <param name="pageFilter">过滤器</param>
        /// <returns>返回数据集</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_EVALUATION_DETAIL_IDENTIFYING> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The result type changes to PagedActionResult here, and WitPaged builds it from the
            // KeywordPageFilter body.
            return base.WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 获取数据集合（并排序分页）
        /// </summary>
        /// <param name="pageFilter">过滤器</param>
        /// <returns>返回数据集</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_EVALUATION_DETAIL_IDENTIFYING> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Sorted paging is delegated to WitOrderPaged, keeping null as its first argument like
            // the other queries.
            return base.WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 删除可识别环境控制数据
        /// </summary>
        /// <returns>返回删除结果</returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The id comes from the request, e.g. .../Delete?id=x, and is handed to WitRealDelete
            // without a null or empty check here.
            return base.WitRealDelete(id);
        }

        /// <summary>
        /// 修改可识别环境控制数据
        /// </summary>
        /// <param name="entity">要修改可识别环境控制</param>
        /// <returns>返回修改结果</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_HM_EVALUATION_DETAIL_IDENTIFYING? entity)
        {
            // Nothing is validated here; WitUpdate gets the bound entity, possibly null, and
            // returns the bool that becomes the response.
            return base.WitUpdate(entity);
        }

        /// <summary>
        /// 批量修改可识别环境控制数据
        /// </summary>
        /// <param name="entity">要修改的可识别环境控制</param>
        /// <returns>返回修改结果</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_HM_EVALUATION_DETAIL_IDENTIFYING>? entity)
        {
            // Only Data is unwrapped; when the body is missing, entity?.Data is null and that null
            // is what WitBantchUpdate receives.
            return base.WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除指定编号的可识别环境控制根据编号
        /// </summary>
        /// <param name="ids">要批量删除可识别环境控制Id合集，多个间用英文逗号隔开</param>
        /// <returns>返回批量删除结果</returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The ids string, such as "a,b", is sent to WitRealBatchDelete exactly as received,
            // without being split here.
            return base.WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 根据条件获取一个可识别环境控制
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns>返回一个符合条件的可识别环境控制</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_HM_EVALUATION_DETAIL_IDENTIFYING> Get([FromBody] KeywordFilter filter)
        {
            // Fetches one matching record through WitEntity with null and the filter, and the same
            // filter format as Entities is accepted.
            return base.WitEntity(null, filter);
        }
        #endregion
    }
}
