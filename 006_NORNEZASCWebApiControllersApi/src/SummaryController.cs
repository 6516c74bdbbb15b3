/*
 * Provides api/BI/Summary endpoints that query, page, fetch, update and delete T_BI_SUMMARY
 * records. Each action is one return statement that passes the bound request to an inherited
 * AuthorizeApiController helper, so data access is in the base class. With no fields declared, no
 * state here ties one action to another.
 */
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities;
using NORNEZA.MS.Domain.Entities.BI;
using NORNEZA.Utility;
using Autofac;
using Microsoft.AspNetCore.Mvc;
using System.Collections;
using System.Collections.Generic;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    /// <summary>
    /// 个人经纪人业绩统计
    /// </summary>
    [Route("api/BI/Summary")]
    public class SummaryController : AuthorizeApiController<T_BI_SUMMARY>
    {
        #region 核心业务接口
        /// <summary>
        /// 查询个人经纪人业绩统计列表
        /// </summary>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_BI_SUMMARY>> Entities([FromBody] KeywordFilter filter)
        {
            // With the class route, this answers POST api/BI/Summary/Entities. Null is passed as
            // the first helper argument and the filter as the second.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 按设置的排序列表查询个人经纪人业绩统计列表
        /// </summary>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_BI_SUMMARY>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Matches Entities except that it calls WitOrderEntities.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 分页查询个人经纪人业绩统计列表
        /// </summary>
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_BI_SUMMARY> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Swaps KeywordFilter for KeywordPageFilter and returns a PagedActionResult.
            return WitPaged(null, pageFilter);
        }
        /// <summary>
        /// 按设置的排序列表查询个人经纪人业绩统计分页列表
        /// </summary>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_BI_SUMMARY> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Ordered paging, with the same null first argument as the other queries.
            return WitOrderPaged(null, pageFilter);
        }


        /// <summary>
        /// 删除个人经纪人业绩统计记录
        /// </summary>
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Since the action is bound to GET, id is read from the query string or route and is
            // forwarded with no checks here.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新个人经纪人业绩统计记录
        /// </summary>
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody]T_BI_SUMMARY entity)
        {
            // The summary entity bound from the JSON body is passed unchanged to WitUpdate.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新个人经纪人业绩统计记录
        /// </summary>
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody]NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_BI_SUMMARY> entity)
        {
            // Using ?. means a null model forwards null Data instead of throwing inside this
            // action.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除多个个人经纪人业绩统计记录
        /// </summary>
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // ids is a single string naming several records, and this action leaves it unparsed.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 查询指定标识的个人经纪人业绩统计记录
        /// </summary>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_BI_SUMMARY> Get([FromBody] KeywordFilter filter)
        {
            // Selects the record by a KeywordFilter sent in the body, unlike Delete's id.
            return WitEntity(null, filter);
        }

        #endregion

    }
}
