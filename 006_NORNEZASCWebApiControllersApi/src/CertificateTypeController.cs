/*
 * Exposes certificate type records over HTTP. The controller derives from
 * AuthorizeApiController<T_SE_CERTIFICATE_TYPE>, and each of its nine actions makes one call to a
 * Wit helper on this controller and returns that result unchanged. The class has no fields, so
 * actions share no state and need no call order. Reads and saves take JSON bodies by POST, while
 * deletes take a request value by GET.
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
    /// 证书类型
    /// </summary>
    [Route("api/SE/CertificateType")]
    public class CertificateTypeController : AuthorizeApiController<T_SE_CERTIFICATE_TYPE>
    {

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_SE_CERTIFICATE_TYPE>> Entities([FromBody] KeywordFilter filter)
        {
            // The class route and the action route join, so this answers POST
            // api/SE/CertificateType/Entities. The first helper argument is null, and the filter
            // passes through untouched.
            return this.WitEntities(null, filter);
        }

        /// <summary>
        /// 获取带排序列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_SE_CERTIFICATE_TYPE>> OrderEntities([FromBody] KeywordFilter filter)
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
        public PagedActionResult<T_SE_CERTIFICATE_TYPE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The paged endpoints take KeywordPageFilter instead and return PagedActionResult,
            // keeping the same null first argument.
            return this.WitPaged(null, pageFilter);
        }


        /// <summary>
        /// 获取带排序，分页
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_SE_CERTIFICATE_TYPE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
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
            // On this GET the string id is bound from the request: Delete?id=abc yields "abc",
            // which reaches WitRealDelete with no check here.
            return this.WitRealDelete(id);
        }

        /// <summary>
        /// 新增保存
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_SE_CERTIFICATE_TYPE entity)
        {
            // The bound body goes straight to WitUpdate, and this action sets and validates
            // nothing itself.
            return this.WitUpdate(entity);
        }


        /// <summary>
        /// 批量修改数据
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_SE_CERTIFICATE_TYPE> entity)
        {
            // If the body bound to null, the null-conditional sends WitBantchUpdate a null rather
            // than throwing here. Otherwise only Data is forwarded.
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
            // ids stays one string, and this action does not split it before WitRealBatchDelete.
            return this.WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 单个查询
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_SE_CERTIFICATE_TYPE> Get([FromBody] KeywordFilter filter)
        {
            // It takes the same KeywordFilter input as Entities, but the result wraps one entity
            // instead of a list.
            return this.WitEntity(null, filter);
        }
    }
}
