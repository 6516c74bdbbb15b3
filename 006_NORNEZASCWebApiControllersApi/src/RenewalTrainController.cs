/*
 * Provides the renewal training record endpoints under api/SE/RenewalTrain. Every action is a
 * one-line delegation to a Wit helper called on this AuthorizeApiController<T_SE_RENEWAL_TRAIN>
 * subclass, and the helper's result is returned as is. Nothing is stored on the controller, so
 * requests are independent and may arrive in any order. Filters and entities come as JSON bodies
 * on POST, and the delete actions read their ids from the request on GET.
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
    /// 复训记录
    /// </summary>
    [Route("api/SE/RenewalTrain")]
    public class RenewalTrainController : AuthorizeApiController<T_SE_RENEWAL_TRAIN>
    {

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_SE_RENEWAL_TRAIN>> Entities([FromBody] KeywordFilter filter)
        {
            // This resolves to POST api/SE/RenewalTrain/Entities. Null fills the helper's first
            // parameter, and the body filter is passed on as received.
            return this.WitEntities(null, filter);
        }

        /// <summary>
        /// 获取带排序列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_SE_RENEWAL_TRAIN>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // It differs from Entities only in calling WitOrderEntities, with identical inputs.
            return this.WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 获取带分页列表
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_SE_RENEWAL_TRAIN> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return this.WitPaged(null, pageFilter);
        }


        /// <summary>
        /// 获取带排序，分页
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_SE_RENEWAL_TRAIN> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // For ordered paging, the KeywordPageFilter body goes to WitOrderPaged unchanged with
            // null beside it.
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
            // For a request like Delete?id=42 the id is the string "42", and no format check
            // happens before WitRealDelete.
            return this.WitRealDelete(id);
        }

        /// <summary>
        /// 新增保存
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_SE_RENEWAL_TRAIN entity)
        {
            return this.WitUpdate(entity);
        }


        /// <summary>
        /// 批量修改数据
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_SE_RENEWAL_TRAIN> entity)
        {
            // If the body is absent or null, entity?.Data evaluates to null, and that null is what
            // WitBantchUpdate receives.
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
            // The ids parameter is one string passed on whole, not a parsed collection.
            return this.WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 单个查询
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_SE_RENEWAL_TRAIN> Get([FromBody] KeywordFilter filter)
        {
            // This single-record lookup uses the same keyword filter body as the list actions.
            return this.WitEntity(null, filter);
        }
    }
}
