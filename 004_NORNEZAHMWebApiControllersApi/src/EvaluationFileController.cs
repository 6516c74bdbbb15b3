/*
 * Handles T_HM_EVALUATION_FILE records through routes under api/HM/EvaluationFile. Each action is
 * a thin wrapper: it binds the request body or query value and returns whatever the corresponding
 * AuthorizeApiController base method returns. Query methods all pass null as their first argument
 * together with a keyword filter, while deletes take id strings from the query.
 */
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    /// <summary>
    /// 实施人员自评文件控制器
    /// </summary>
    [Route("api/HM/EvaluationFile")]
    public class EvaluationFileController : AuthorizeApiController<T_HM_EVALUATION_FILE>
    {
        #region 重写API方法

        /// <summary>
        /// 获取数据集合
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns>返回数据集</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_EVALUATION_FILE>> Entities([FromBody] KeywordFilter filter)
        {
            // A POST to api/HM/EvaluationFile/Entities binds the JSON body into a KeywordFilter,
            // and WitEntities returns the matching collection.
            return base.WitEntities(null, filter);
        }

        /// <summary>
        /// 获取数据集合（并排序）
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns>返回数据集</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_EVALUATION_FILE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Uses the same filter as Entities; ordering is left entirely to WitOrderEntities.
            return base.WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 获取数据集合（分页）
        /// </summary>
        /// <param name="pageFilter">过滤器</param>
        /// <returns>返回数据集</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_EVALUATION_FILE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paged results come back as a PagedActionResult from WitPaged, with paging driven by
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
        public PagedActionResult<T_HM_EVALUATION_FILE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Ordered and paged at once by WitOrderPaged, which is called with null as its leading
            // argument.
            return base.WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 删除自评文件数据
        /// </summary>
        /// <returns>返回删除结果</returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // For example, .../Delete?id=x passes "x" to WitRealDelete, and a null or empty id is
            // not stopped here.
            return base.WitRealDelete(id);
        }

        /// <summary>
        /// 修改自评文件数据
        /// </summary>
        /// <param name="entity">要修改自评文件</param>
        /// <returns>返回修改结果</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_HM_EVALUATION_FILE? entity)
        {
            // The entity body is not checked here, so a null from an empty body goes straight into
            // WitUpdate.
            return base.WitUpdate(entity);
        }

        /// <summary>
        /// 批量修改自评文件数据
        /// </summary>
        /// <param name="entity">要修改的自评文件</param>
        /// <returns>返回修改结果</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_HM_EVALUATION_FILE>? entity)
        {
            // WitBantchUpdate sees only the Data list; if the whole wrapper is null, entity?.Data
            // yields null instead of throwing.
            return base.WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除指定编号的自评文件根据编号
        /// </summary>
        /// <param name="ids">要批量删除自评文件Id合集，多个间用英文逗号隔开</param>
        /// <returns>返回批量删除结果</returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // Forwards the raw ids string, e.g. "a,b,c", to WitRealBatchDelete, which handles any
            // separation.
            return base.WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 根据条件获取一个自评文件
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns>返回一个符合条件的自评文件</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_HM_EVALUATION_FILE> Get([FromBody] KeywordFilter filter)
        {
            // WitEntity receives null and the filter and returns a single record, mirroring how
            // Entities returns many.
            return base.WitEntity(null, filter);
        }
        #endregion
    }
}
