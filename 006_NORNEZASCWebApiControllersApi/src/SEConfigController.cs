/*
 * Serves configuration records at api/SE/Seconfig through SeconfigController, a subclass of
 * AuthorizeApiController<T_SE_SECONFIG>. Every action is one call to a Wit helper on this
 * controller and returns that helper's result. The controller keeps no state, so its actions are
 * independent of each other. POST actions take JSON bodies, and the GET delete actions take a
 * string from the request.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.SE;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    /// <summary>
    /// 配置
    /// </summary>
    [Route("api/SE/Seconfig")]
    public class SeconfigController : AuthorizeApiController<T_SE_SECONFIG>
    {

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_SE_SECONFIG>> Entities([FromBody] KeywordFilter filter)
        {
            // A request to POST api/SE/Seconfig/Entities arrives here, and null and the bound
            // filter are passed on as they are.
            return this.WitEntities(null, filter);
        }

        /// <summary>
        /// 获取带排序列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_SE_SECONFIG>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // It uses the same filter as Entities, but the call goes to WitOrderEntities.
            return this.WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 获取带分页列表
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_SE_SECONFIG> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // In the paged variant, KeywordPageFilter replaces KeywordFilter and the result type
            // is PagedActionResult.
            return this.WitPaged(null, pageFilter);
        }


        /// <summary>
        /// 获取带排序，分页
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_SE_SECONFIG> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return this.WitOrderPaged(null, pageFilter);
        }


        /// <summary>
        /// 删除单个
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The string id is bound from the request on GET and forwarded to WitRealDelete
            // unchecked.
            return this.WitRealDelete(id);
        }

        /// <summary>
        /// 新增保存
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_SE_SECONFIG entity)
        {
            // The body-bound entity goes directly to WitUpdate, with nothing set or validated
            // here.
            return this.WitUpdate(entity);
        }


        /// <summary>
        /// 批量修改数据
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_SE_SECONFIG> entity)
        {
            // Because of entity?.Data, a null body gives WitBantchUpdate a null argument instead
            // of causing a NullReferenceException in this action.
            return this.WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // One ids string is passed whole, with no splitting in this action.
            return this.WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 单个查询
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_SE_SECONFIG> Get([FromBody] KeywordFilter filter)
        {
            // Returns a single entity selected by the same keyword filter body used for lists.
            return this.WitEntity(null, filter);
        }
    }
}
