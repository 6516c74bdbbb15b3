/*
 * Exposes test information records at api/SE/Test. Each of the nine actions hands its input in one
 * call to a Wit helper on this AuthorizeApiController<T_SE_TEST> subclass and returns the result
 * directly. With no fields on the class, requests share nothing and have no required order.
 * Queries and saves are POSTs with JSON bodies, and the delete actions are GETs reading a string
 * from the request.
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
    /// 测试信息
    /// </summary>
    [Route("api/SE/Test")]
    public class TestController : AuthorizeApiController<T_SE_TEST>
    {

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_SE_TEST>> Entities([FromBody] KeywordFilter filter)
        {
            // Answers POST api/SE/Test/Entities, passing null first and the body filter second.
            return this.WitEntities(null, filter);
        }

        /// <summary>
        /// 获取带排序列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_SE_TEST>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return this.WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 获取带分页列表
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_SE_TEST> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // For plain paging, the KeywordPageFilter body goes to WitPaged alongside the usual
            // null.
            return this.WitPaged(null, pageFilter);
        }


        /// <summary>
        /// 获取带排序，分页
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_SE_TEST> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // For ordered paging, the page filter is forwarded to WitOrderPaged unchanged.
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
            // A call like api/SE/Test/Delete?id=x binds "x" as id, which goes to WitRealDelete
            // with no check here.
            return this.WitRealDelete(id);
        }

        /// <summary>
        /// 新增保存
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_SE_TEST entity)
        {
            // The JSON body binds to T_SE_TEST and is passed to WitUpdate as is.
            return this.WitUpdate(entity);
        }


        /// <summary>
        /// 批量修改数据
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_SE_TEST> entity)
        {
            // When the body binds to null, entity?.Data is null, and that null is what
            // WitBantchUpdate gets, with no exception raised here.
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
            // ids is a single string forwarded unsplit.
            return this.WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 单个查询
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_SE_TEST> Get([FromBody] KeywordFilter filter)
        {
            // It takes the same KeywordFilter input as Entities, but one entity comes back rather
            // than a list.
            return this.WitEntity(null, filter);
        }
    }
}
