/*
 * Serves HTTP endpoints for T_FO_CRUCIAL_LICENSE_OUTSOURCE_SAFE_CONFIRM records under
 * api/FO/CrucialLicenseOutsourceSafeConfirm. Each action returns the result of a matching Wit
 * helper inherited from AuthorizeApiController. Reads post a KeywordFilter or KeywordPageFilter
 * and send null as the helper's first argument. Deletes arrive as GET requests carrying ids in the
 * URL. The class declares no fields, so its actions share no state and can run in any order.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.FO;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.FO.WebApi.Controllers.Api
{
    /// <summary>
    ///T_FO_CRUCIAL_LICENSE_OUTSOURCE_SAFE_CONFIRM控制器文件
    /// </summary>
    [Route("api/FO/CrucialLicenseOutsourceSafeConfirm")]
    public class CrucialLicenseOutsourceSafeConfirmController : AuthorizeApiController<T_FO_CRUCIAL_LICENSE_OUTSOURCE_SAFE_CONFIRM>
    {
        #region 基本信息
        /// <summary>
        /// 获取全部信息
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns>全部数据</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FO_CRUCIAL_LICENSE_OUTSOURCE_SAFE_CONFIRM>> Entities([FromBody] KeywordFilter filter)
        {
            // Called as POST api/FO/CrucialLicenseOutsourceSafeConfirm/Entities. Since the first
            // argument is null, the filtering input is just what the client posts.
            return base.WitEntities(null, filter);
        }
        /// <summary>
        /// 获取全部信息
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns>全部数据</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FO_CRUCIAL_LICENSE_OUTSOURCE_SAFE_CONFIRM>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // The same request shape as Entities, but routed through WitOrderEntities.
            return base.WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 分页获取分页
        /// </summary>
        /// <param name="pageFilter">过滤条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FO_CRUCIAL_LICENSE_OUTSOURCE_SAFE_CONFIRM> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Page settings are supplied in KeywordPageFilter, and the response comes back as a
            // PagedActionResult.
            return base.WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 分页获取分页
        /// </summary>
        /// <param name="pageFilter">过滤条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FO_CRUCIAL_LICENSE_OUTSOURCE_SAFE_CONFIRM> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paged form of OrderEntities, which calls WitOrderPaged with null first.
            return base.WitOrderPaged(null, pageFilter);
        }
        #endregion

        #region 操作信息
        /// <summary>
        /// 删除单个信息
        /// </summary>
        /// <param name="id">编号</param>
        /// <returns>是否删除成功</returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The id is read from the request, e.g. GET .../Delete?id=abc. If it is omitted, null
            // is forwarded to WitRealDelete, since there is no check in this method.
            return base.WitRealDelete(id);
        }

        /// <summary>
        /// 更新信息
        /// </summary>
        /// <param name="entity">对象信息</param>
        /// <returns>是否成功</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FO_CRUCIAL_LICENSE_OUTSOURCE_SAFE_CONFIRM entity)
        {
            // The body maps straight onto one entity. For several records, BatchUpdate reads them
            // from a wrapper's Data property.
            return base.WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新
        /// </summary>
        /// <param name="entity">对象集合</param>
        /// <returns>是否成功</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_FO_CRUCIAL_LICENSE_OUTSOURCE_SAFE_CONFIRM> entity)
        {
            // entity?.Data turns a missing body into a null argument for WitBantchUpdate instead
            // of an exception in this action.
            return base.WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除对象信息
        /// </summary>
        /// <param name="ids">编号，多个以‘,’分开</param>
        /// <returns>是否成功</returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // No parsing happens here: ids=a,b,c is handed over whole as "a,b,c".
            return base.WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 返回对象信息
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns>对象信息</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FO_CRUCIAL_LICENSE_OUTSOURCE_SAFE_CONFIRM> Get([FromBody] KeywordFilter filter)
        {
            // Returns a single record via WitEntity, with the same arguments as Entities; that
            // helper picks the result when several records match.
            return base.WitEntity(null, filter);
        }
        #endregion
    }
}
