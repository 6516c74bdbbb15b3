/*
 * Serves HTTP endpoints for T_FO_CRUCIAL_LICENSE_OUTSOURCE_DEAL_MEASURE records at
 * api/FO/CrucialLicenseOutsourceDealMeasure. Every action returns the output of an inherited Wit
 * helper from AuthorizeApiController unchanged. Read actions take a JSON filter body and give the
 * helper null as its first argument. Deletes come in as GET with ids from the URL. Because the
 * class declares no fields, no action depends on another having run first.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.FO;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.FO.WebApi.Controllers.Api
{
    /// <summary>
    ///T_FO_CRUCIAL_LICENSE_OUTSOURCE_DEAL_MEASURE控制器文件
    /// </summary>
    [Route("api/FO/CrucialLicenseOutsourceDealMeasure")]
    public class CrucialLicenseOutsourceDealMeasureController : AuthorizeApiController<T_FO_CRUCIAL_LICENSE_OUTSOURCE_DEAL_MEASURE>
    {
        #region 基本信息
        /// <summary>
        /// 获取全部信息
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns>全部数据</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FO_CRUCIAL_LICENSE_OUTSOURCE_DEAL_MEASURE>> Entities([FromBody] KeywordFilter filter)
        {
            // Called as POST api/FO/CrucialLicenseOutsourceDealMeasure/Entities. The null first
            // argument means the only conditions are those in the posted KeywordFilter.
            return base.WitEntities(null, filter);
        }
        /// <summary>
        /// 获取全部信息
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns>全部数据</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FO_CRUCIAL_LICENSE_OUTSOURCE_DEAL_MEASURE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Takes the same KeywordFilter as Entities; the one change is that it uses
            // WitOrderEntities.
            return base.WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 分页获取分页
        /// </summary>
        /// <param name="pageFilter">过滤条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FO_CRUCIAL_LICENSE_OUTSOURCE_DEAL_MEASURE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Page settings come from the KeywordPageFilter body, and the answer is wrapped in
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
        public PagedActionResult<T_FO_CRUCIAL_LICENSE_OUTSOURCE_DEAL_MEASURE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Pairs with OrderEntities the way Paged pairs with Entities, calling WitOrderPaged.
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
            // The id is taken from the request, e.g. GET .../Delete?id=abc; if it is omitted,
            // WitRealDelete receives null.
            return base.WitRealDelete(id);
        }

        /// <summary>
        /// 更新信息
        /// </summary>
        /// <param name="entity">对象信息</param>
        /// <returns>是否成功</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FO_CRUCIAL_LICENSE_OUTSOURCE_DEAL_MEASURE entity)
        {
            // The single record posted in the body binds to the entity type itself, with no
            // envelope around it.
            return base.WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新
        /// </summary>
        /// <param name="entity">对象集合</param>
        /// <returns>是否成功</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_FO_CRUCIAL_LICENSE_OUTSOURCE_DEAL_MEASURE> entity)
        {
            // The ?. operator lets a missing body reach WitBantchUpdate as null, so this line does
            // not throw.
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
            // The whole comma-joined string goes to WitRealBatchDelete: ids=a,b,c is passed as
            // "a,b,c", and no splitting happens in this action.
            return base.WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 返回对象信息
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns>对象信息</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FO_CRUCIAL_LICENSE_OUTSOURCE_DEAL_MEASURE> Get([FromBody] KeywordFilter filter)
        {
            // Returns a single record via WitEntity, using the same arguments as Entities; the
            // choice among several matches is made inside that helper.
            return base.WitEntity(null, filter);
        }
        #endregion
    }
}
