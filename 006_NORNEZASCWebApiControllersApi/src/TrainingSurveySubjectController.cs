/*
 * Handles HTTP requests for T_SE_TRAINING_SURVEY_SUBJECT records by passing each one to a Wit*
 * method of AuthorizeApiController<T_SE_TRAINING_SURVEY_SUBJECT> and returning what it yields.
 * Query actions provide null and the filter bound from the body, update actions provide the body,
 * and delete actions provide the id string from the request. No fields are kept, so the actions
 * are independent of one another.
 */
using NORNEZA.Infrastructure.EF;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.Api;
using Microsoft.AspNetCore.Authorization;
using System.Collections.Generic;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.Utility;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.MS.Domain.Entities.SE;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    /// <summary>
    /// Action routes are appended here; for example, Delete is served at
    /// api/SE/TrainingSurveySubject/Delete.
    /// </summary>
    [Route("api/SE/TrainingSurveySubject")]
    public class TrainingSurveySubjectController : AuthorizeApiController<T_SE_TRAINING_SURVEY_SUBJECT>
    {

        #region CRUD接口示例
        /// <summary>
        /// 查询所有实体
        /// </summary>
        /// <returns></returns>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_SE_TRAINING_SURVEY_SUBJECT>> Entities([FromBody] KeywordFilter filter)
        {
            // Sends null and the unchanged KeywordFilter from the body to WitEntities.
            return base.WitEntities(null,filter);
        }
        /// <summary>
        /// 查询所有实体
        /// </summary>
        /// <returns></returns>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_SE_TRAINING_SURVEY_SUBJECT>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Same input as Entities; any sorting of the result is done in WitOrderEntities.
            return base.WitOrderEntities(null,filter);
        }

        /// <summary>
        /// 查询分页数据
        /// </summary>
        /// <returns></returns>
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_SE_TRAINING_SURVEY_SUBJECT> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The paging request is part of the KeywordPageFilter body, and WitPaged returns the
            // page built from it.
            return base.WitPaged(null, pageFilter);
        }
        /// <summary>
        /// 查询分页数据
        /// </summary>
        /// <returns></returns>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_SE_TRAINING_SURVEY_SUBJECT> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Counterpart of Paged that calls WitOrderPaged, with the same null first argument.
            return base.WitOrderPaged(null, pageFilter);
        }
        /// <summary>
        /// 根据Id删除实体
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // This GET has no FromBody, so id is bound from a request parameter like ?id=...; when
            // none is given, WitRealDelete receives null.
            return base.WitRealDelete(id);
        }

        /// <summary>
        /// 更新实体
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_SE_TRAINING_SURVEY_SUBJECT entity)
        {
            // The entity is bound from the JSON body in full and forwarded unchanged to WitUpdate.
            return base.WitUpdate(entity);
        }

        /// <summary>
        /// 批量添加OR更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_SE_TRAINING_SURVEY_SUBJECT> entity)
        {
            // ?. prevents a NullReferenceException when no body is bound; WitBantchUpdate then
            // receives null in place of Data.
            return base.WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 根据Id批量删除实体
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The ids value is a single string passed through unchanged; any splitting into
            // separate ids is done by WitRealBatchDelete.
            return base.WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 查询单个实体
        /// </summary>
        /// <returns></returns>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_SE_TRAINING_SURVEY_SUBJECT> Get([FromBody] KeywordFilter filter)
        {
            // Takes the same filter as Entities, but WitEntity returns one record rather than a
            // sequence.
            return base.WitEntity(null, filter);
        }
        #endregion
    }
}
