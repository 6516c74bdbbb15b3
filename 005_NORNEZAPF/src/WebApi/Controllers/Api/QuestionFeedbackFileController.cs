/*
 * Exposes HTTP endpoints for T_PF_QUESTION_FEEDBACK_FILE records under
 * api/PF/QuestionFeedbackFile. Each action forwards in one line to an inherited Wit-prefixed
 * method of AuthorizeApiController, which holds all the behaviour beyond routing and binding. The
 * list, paged and single-record actions read their filter from the request body and pass null as
 * the first argument. The two delete actions are GET requests with ids in the query string. The
 * two update actions read their data from the body. No state is kept between requests.
 */
using System.Collections.Generic;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.PF.WebApi.Controllers.Api
{
    /// <summary>
    /// WebApi控制器层类：意见收集附件表【T_PF_QUESTION_FEEDBACK_FILE】
    /// </summary>
    [Microsoft.AspNetCore.Mvc.Route("api/PF/QuestionFeedbackFile")]
    public class QuestionFeedbackFileController : AuthorizeApiController<T_PF_QUESTION_FEEDBACK_FILE>
    {
        #region 接口方法...

        #region 获取EntityList方法.
        /// <summary>
        /// 接口：获取EntityList
        /// </summary>
        /// <param name="filter">关键字实体对象</param>
        /// <returns>json格式的ActionResult对象</returns>
        [Microsoft.AspNetCore.Mvc.HttpPost(), Microsoft.AspNetCore.Mvc.Route("Entities")]
        public JsonActionResult<IEnumerable<T_PF_QUESTION_FEEDBACK_FILE>> Entities([Microsoft.AspNetCore.Mvc.FromBody]KeywordFilter filter)
        {
            // Full route: POST api/PF/QuestionFeedbackFile/Entities. The KeywordFilter comes from
            // the request body and is passed on together with a null first argument.
            return base.WitEntities(null, filter);
        }

        /// <summary>
        /// 接口：获取集合（支持排序）
        /// </summary>
        /// <param name="filter">关键字实体对象</param>
        /// <returns>json格式的ActionResult对象</returns>
        [Microsoft.AspNetCore.Mvc.HttpPost(), Microsoft.AspNetCore.Mvc.Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_PF_QUESTION_FEEDBACK_FILE>> OrderEntities([Microsoft.AspNetCore.Mvc.FromBody]KeywordFilter filter)
        {
            // Takes the same input as Entities; only the base method differs, and it is the
            // ordered variant.
            return base.WitOrderEntities(null, filter);
        }
        #endregion

        #region 获取列表分页集合方法.
        /// <summary>
        /// 接口：获取列表分页集合
        /// </summary>
        /// <param name="pageFilter">过滤器</param>
        /// <returns>json格式的ActionResult对象</returns>
        [Microsoft.AspNetCore.Mvc.HttpPost(), Microsoft.AspNetCore.Mvc.Route("Paged")]
        public PagedActionResult<T_PF_QUESTION_FEEDBACK_FILE> Paged([Microsoft.AspNetCore.Mvc.FromBody]KeywordPageFilter pageFilter)
        {
            // Returns a PagedActionResult built by the base method from the KeywordPageFilter in
            // the body.
            return base.WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 接口：获取列表分页集合（支持排序）
        /// </summary>
        /// <param name="pageFilter">过滤器</param>
        /// <returns>json格式的ActionResult对象</returns>
        [Microsoft.AspNetCore.Mvc.HttpPost(), Microsoft.AspNetCore.Mvc.Route("OrderPaged")]
        public PagedActionResult<T_PF_QUESTION_FEEDBACK_FILE> OrderPaged([Microsoft.AspNetCore.Mvc.FromBody]KeywordPageFilter pageFilter)
        {
            // The ordered counterpart of Paged, with the same filter type and the same null first
            // argument.
            return base.WitOrderPaged(null, pageFilter);
        }
        #endregion

        #region 删除方法.
        /// <summary>
        /// 接口：删除记录
        /// </summary>
        /// <param name="id">id字段</param>
        /// <returns>json格式的ActionResult对象</returns>
        [Microsoft.AspNetCore.Mvc.HttpGet(), Microsoft.AspNetCore.Mvc.Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The id arrives as a query-string value because the route has no id segment. When it
            // is missing, null is handed to WitRealDelete unchecked.
            return base.WitRealDelete(id);
        }
        #endregion

        #region 修改方法.
        /// <summary>
        /// 接口：修改记录
        /// </summary>
        /// <param name="entity">记录实体对象</param>
        /// <returns>json格式的ActionResult对象</returns>
        [Microsoft.AspNetCore.Mvc.HttpPost(), Microsoft.AspNetCore.Mvc.Route("Update")]
        public JsonActionResult<bool> Update([Microsoft.AspNetCore.Mvc.FromBody]T_PF_QUESTION_FEEDBACK_FILE entity)
        {
            // The body entity goes to WitUpdate with no validation or field changes made in this
            // controller.
            return base.WitUpdate(entity);
        }
        #endregion

        #region 批量修改方法.
        /// <summary>
        /// 接口：批量修改
        /// </summary>
        /// <param name="entity">记录实体对象</param>
        /// <returns>json格式的ActionResult对象</returns>
        [Microsoft.AspNetCore.Mvc.HttpPost(), Microsoft.AspNetCore.Mvc.Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([Microsoft.AspNetCore.Mvc.FromBody]BatchUpdateModel<T_PF_QUESTION_FEEDBACK_FILE> entity)
        {
            // When the body fails to bind, entity is null and the null-conditional yields null.
            // That null, rather than an exception, reaches WitBantchUpdate.
            return base.WitBantchUpdate(entity?.Data);
        }
        #endregion

        #region 批量删除方法.
        /// <summary>
        /// 接口：批量删除
        /// </summary>
        /// <param name="ids">多个id组成的字符串</param>
        /// <returns>json格式的ActionResult对象</returns>
        [Microsoft.AspNetCore.Mvc.HttpGet(), Microsoft.AspNetCore.Mvc.Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // Several ids arrive in one query-string value and are forwarded without being split
            // here.
            return base.WitRealBatchDelete(ids);
        }
        #endregion

        #region 获取Entity方法.
        /// <summary>
        /// 接口：获取Entity方法
        /// </summary>
        /// <param name="filter">关键字实体</param>
        /// <returns>json格式的ActionResult对象</returns>
        [Microsoft.AspNetCore.Mvc.HttpPost(), Microsoft.AspNetCore.Mvc.Route("Get")]
        public JsonActionResult<T_PF_QUESTION_FEEDBACK_FILE> Get([Microsoft.AspNetCore.Mvc.FromBody]KeywordFilter filter)
        {
            // Shares the KeywordFilter input of Entities but yields one
            // T_PF_QUESTION_FEEDBACK_FILE instead of a sequence.
            return base.WitEntity(null, filter);
        }
        #endregion
        #endregion

        #region 扩展方法...

        #endregion
    }
}
