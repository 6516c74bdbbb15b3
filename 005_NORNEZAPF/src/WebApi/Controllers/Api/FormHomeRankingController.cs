/*
 * Publishes api/PF/FormHomeRanking actions for T_PF_FORM_HOME_RANKING records, and every one of
 * the nine actions is a one-line call into an inherited Wit* helper of AuthorizeApiController
 * whose result is returned unchanged. Nothing is stored on the controller, so all data access,
 * ordering and paging logic sits in the base class. Reads and updates arrive as POST requests with
 * JSON bodies, and deletes arrive as GET requests carrying ids in the query string. No order of
 * calls is needed.
 */
using NORNEZA.Utility;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.Api;
using NORNEZA.BaseData.Services;
using NORNEZA.BaseData.Domain.Entities;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using NORNEZA.BaseData.Domain.ApiModel;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using Microsoft.AspNetCore.Mvc;
using StackExchange.Redis;

namespace NORNEZA.PF.WebApi.Controllers.Api
{
    /// <summary>
    /// 首页排行信息
    /// </summary>
    [Route("api/PF/FormHomeRanking")]
    public class FormHomeRankingController : AuthorizeApiController<T_PF_FORM_HOME_RANKING>
    {
        /// <summary>
        /// 获取实体列表
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns>指定实体列表</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_PF_FORM_HOME_RANKING>> Entities([FromBody] KeywordFilter filter)
        {
            // With null as the first argument, the body's KeywordFilter is the only input this
            // action passes to WitEntities.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 获取排序后的实体列表
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns>指定实体列表</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_PF_FORM_HOME_RANKING>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Takes identical inputs to Entities and lets WitOrderEntities return them as an
            // ordered list.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 获取实体分页列表
        /// </summary>
        /// <param name="pageFilter">过滤条件</param>
        /// <returns>指定实体分页列表</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_PF_FORM_HOME_RANKING> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The paging values come in the KeywordPageFilter body, which WitPaged receives next
            // to a null first argument.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 获取排序后的实体分页列表
        /// </summary>
        /// <param name="pageFilter">过滤条件</param>
        /// <returns>指定实体分页列表</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_PF_FORM_HOME_RANKING> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Behaves like Paged with the same arguments, except that WitOrderPaged supplies the
            // page.
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id">实体Id</param>
        /// <returns>操作是否成功</returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Since id lacks [FromBody], this GET reads it from the query, as in Delete?id=abc,
            // and a request without it passes null.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns>操作是否成功</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_PF_FORM_HOME_RANKING entity)
        {
            // The ranking entity is bound whole from the JSON body, and the action returns
            // WitUpdate's bool untouched.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns>操作是否成功</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_PF_FORM_HOME_RANKING> entity)
        {
            // The ?. guard lets a null or empty request body reach WitBantchUpdate as null instead
            // of faulting with a NullReferenceException in this method.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        /// <param name="ids">实体id数组</param>
        /// <returns>操作是否成功</returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // ids is forwarded as a single unparsed query value, so how it becomes separate ids is
            // settled by WitRealBatchDelete.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 根据过滤条件获取实体
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns>指定实体</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_PF_FORM_HOME_RANKING> Get([FromBody] KeywordFilter filter)
        {
            // Produces one entity instead of a list, via WitEntity, with the same null first
            // argument and body filter that Entities sends.
            return WitEntity(null, filter);
        }
    }
}
