/*
 * Provides endpoints under api/SE/TrainingEffectEvaluationSurveyResults for
 * T_SE_TRAINING_EFFECT_EVALUATION_SURVEY_RESULTS records. Each action forwards its input in one
 * call to a method inherited from
 * AuthorizeApiController<T_SE_TRAINING_EFFECT_EVALUATION_SURVEY_RESULTS> and returns that method's
 * result unchanged. Reads and writes arrive as POST with JSON bodies, and deletes arrive as GET
 * with query-string parameters. The controller keeps no state, so no action depends on another
 * having run first.
 */
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.SE;
using Microsoft.AspNetCore.Mvc;
using System.Collections;
using System.Collections.Generic;
using NORNEZA.Utility;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    /// <summary>
    /// 培训效果调查问卷表数据处理
    /// </summary>
    [Route("api/SE/TrainingEffectEvaluationSurveyResults")]
    public class TrainingEffectEvaluationSurveyResultsController : AuthorizeApiController<T_SE_TRAINING_EFFECT_EVALUATION_SURVEY_RESULTS>
    {
        #region 基础方法

        /// <summary>
        /// 信息查询
        /// </summary>
        /// <param name="filter">查询过滤条件</param>
        /// <returns>数据对象列表，IEnumerable<T></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_SE_TRAINING_EFFECT_EVALUATION_SURVEY_RESULTS>> Entities([FromBody] KeywordFilter filter)
        {
            // Gives WitEntities null as the first argument and the body filter as the second, and
            // returns its result directly.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 信息查询，调用OrderSetter设置排序
        /// </summary>
        /// <param name="filter">查询过滤条件</param>
        /// <returns>数据对象列表，IEnumerable<T></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_SE_TRAINING_EFFECT_EVALUATION_SURVEY_RESULTS>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Same as Entities, except that WitOrderEntities produces the list.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 分页查询
        /// </summary>
        /// <param name="pageFilter">查询过滤条件</param>
        /// <example>
        /// pageFilter="{"Filters":[{"Field":"",Value":[该数据字段可筛选的值],"Operator":"相等于","IsDefault":true,"DefaultValue":"{GUID}"}],"PageSize":30,"PageIndex":0}"
        ///  当该查询为外键查询时，IsDefault为true,DefaultValue为外键ID
        /// </example>
        /// <returns>数据对象列表，PagedResult<T>>》》》PagedResult<T>已实现IEnumerable<T>接口</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_SE_TRAINING_EFFECT_EVALUATION_SURVEY_RESULTS> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The route is POST api/SE/TrainingEffectEvaluationSurveyResults/Paged, and the filter
            // reaches WitPaged with no checks in this action.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 分页查询，调用OrderSetter设置排序
        /// </summary>
        /// <param name="pageFilter">查询过滤条件</param>
        /// <example>
        /// pageFilter="{"Filters":[{"Field":"",Value":[该数据字段可筛选的值],"Operator":"相等于","IsDefault":true,"DefaultValue":"{GUID}"}],"PageSize":30,"PageIndex":0}"
        ///  当该查询为外键查询时，IsDefault为true,DefaultValue为外键ID
        /// </example>
        /// <returns>数据对象列表，PagedResult<T>>》》》PagedResult<T>已实现IEnumerable<T>接口</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_SE_TRAINING_EFFECT_EVALUATION_SURVEY_RESULTS> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Uses Paged's inputs but calls WitOrderPaged.
            return WitOrderPaged(null, pageFilter);
        }


        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id">数据对象Id</param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Because the route has no {id} segment, id binds from the query string, as in
            // ?id=abc, and it is null when omitted.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="entity">对象实体</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_SE_TRAINING_EFFECT_EVALUATION_SURVEY_RESULTS entity)
        {
            // Passes the whole body entity to WitUpdate and returns the bool it gives back.
            return WitUpdate(entity);
        }


        /// <summary>
        /// 批量更新
        /// </summary>
        /// <param name="entity">对象实体</param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_SE_TRAINING_EFFECT_EVALUATION_SURVEY_RESULTS> entity)
        {
            // A null request model gives null here through ?.; otherwise only its Data is passed
            // on to WitBantchUpdate.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // All ids come in one query-string value, and this action passes it on without
            // splitting it.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 单一查询
        /// </summary>
        /// <param name="filter">查询过滤条件</param>
        /// <returns>数据对象 ，T></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_SE_TRAINING_EFFECT_EVALUATION_SURVEY_RESULTS> Get([FromBody] KeywordFilter filter)
        {
            // Uses the same KeywordFilter as Entities, but WitEntity returns one survey result
            // rather than a list.
            return WitEntity(null, filter);
        }

        #endregion


    }
}
