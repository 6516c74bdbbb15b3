/*
 * Serves HTTP endpoints under api/HM/TaskAnalyze to list, page, fetch, save and delete
 * T_HM_TASK_ANALYZE records. Each action only binds its input, a JSON body for POST or a plain
 * string for the two GET deletes, then returns one inherited Wit* method of
 * AuthorizeApiController, typed by its generic argument. With no fields, the actions share no
 * state and can be called in any order.
 */
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.HM;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Infrastructure;
using Microsoft.AspNetCore.Routing;
using Newtonsoft.Json;
using System.Net.Http;
using System.Web;
using NORNEZA.Utility;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    /// <summary>
    /// T_HM_TASK_ANALYZE接口控制器.
    /// </summary>
    /// <remarks>uid:cd00b91a-28b7-4e4b-82f0-a779208fdf0f	T_HM_TASK_ANALYZE.</remarks>
    [Route("api/HM/TaskAnalyze")]
    public class TaskAnalyzeController : AuthorizeApiController<T_HM_TASK_ANALYZE>
    {
        #region Entities

        /// <summary>
        /// 数据列表.
        /// </summary>
        /// <param name="filter">过滤参数集合</param>
        /// <returns>JsonActionResult</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_TASK_ANALYZE>> Entities([FromBody] KeywordFilter filter)
        {
            // Null is passed first. A missing JSON body leaves filter null, and it is forwarded
            // without a check.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 数据列表.
        /// </summary>
        /// <param name="filter">过滤参数集合</param>
        /// <returns>JsonActionResult</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_TASK_ANALYZE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Same arguments as Entities, but it calls WitOrderEntities instead.
            return WitOrderEntities(null, filter);
        }

        #endregion Entities

        #region Paged

        /// <summary>
        /// 分页数据.
        /// </summary>
        /// <param name="pageFilter">分页条件</param>
        /// <returns>PagedActionResult</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_TASK_ANALYZE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // WitPaged builds the entire paged result. This action sets no page defaults.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 分页数据.
        /// </summary>
        /// <param name="pageFilter">分页条件</param>
        /// <returns>PagedActionResult</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_TASK_ANALYZE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Mirrors Paged using WitOrderPaged. Both pass null first, so change them together.
            return WitOrderPaged(null, pageFilter);
        }

        #endregion Paged

        #region Delete

        /// <summary>
        /// 删除.
        /// </summary>
        /// <param name="id">10字符编号</param>
        /// <returns>JsonActionResult</returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // id has no binding attribute and is read from request values such as Delete?id=
            // followed by the value. A missing id arrives as null.
            return WitRealDelete(id);
        }

        #endregion Delete

        #region Update

        /// <summary>
        /// 保存.
        /// </summary>
        /// <param name="entity">实体信息</param>
        /// <returns>JsonActionResult</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_HM_TASK_ANALYZE entity)
        {
            // The JSON-bound entity reaches WitUpdate with no validation or defaults here.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量保存.
        /// </summary>
        /// <param name="entity">更新信息</param>
        /// <returns>JsonActionResult</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_TASK_ANALYZE> entity)
        {
            // ?. gives null for a missing body instead of throwing NullReferenceException. Only
            // the model's Data is passed on.
            return WitBantchUpdate(entity?.Data);
        }

        #endregion Update

        #region Delete

        /// <summary>
        /// 批量删除.
        /// </summary>
        /// <param name="ids">调用者的10字符编号数组</param>
        /// <returns>JsonActionResult</returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // ids is one unsplit string, so WitRealBatchDelete must handle any separators.
            return WitRealBatchDelete(ids);
        }

        #endregion Delete

        #region Entity

        /// <summary>
        /// 获取一条数据.
        /// </summary>
        /// <param name="filter">条件</param>
        /// <returns>JsonActionResult</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_HM_TASK_ANALYZE> Get([FromBody] KeywordFilter filter)
        {
            // Uses the same KeywordFilter as Entities, but the result type holds one record.
            return WitEntity(null, filter);
        }

        #endregion Entity
    }
}
