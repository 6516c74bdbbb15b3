/*
 * Serves HTTP endpoints for T_FO_CRUCIAL_LICENSE_JOB records under api/FO/CrucialLicenseJob. Each
 * action binds its input and returns the matching Wit helper inherited from
 * AuthorizeApiController, with nothing changed on the way. Query actions read a JSON body and pass
 * null as the helper's first argument. Delete actions are GET requests that take ids from the URL.
 * The class declares no fields, so its actions can be called in any order.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.FO;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.FO.WebApi.Controllers.Api
{
    /// <summary>
    ///T_FO_CRUCIAL_LICENSE_JOB控制器文件
    /// </summary>
    [Route("api/FO/CrucialLicenseJob")]
    public class CrucialLicenseJobController : AuthorizeApiController<T_FO_CRUCIAL_LICENSE_JOB>
    {
        #region 基本信息
        /// <summary>
        /// 获取全部信息
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns>全部数据</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FO_CRUCIAL_LICENSE_JOB>> Entities([FromBody] KeywordFilter filter)
        {
            // Reached by POST api/FO/CrucialLicenseJob/Entities. The null first argument means
            // this action adds no condition beyond the client's KeywordFilter.
            return base.WitEntities(null, filter);
        }
        /// <summary>
        /// 获取全部信息
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns>全部数据</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FO_CRUCIAL_LICENSE_JOB>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Same input as Entities; the only difference is that it calls WitOrderEntities
            // instead of WitEntities.
            return base.WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 分页获取分页
        /// </summary>
        /// <param name="pageFilter">过滤条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FO_CRUCIAL_LICENSE_JOB> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paging settings travel inside KeywordPageFilter, and the result is a
            // PagedActionResult rather than a JsonActionResult.
            return base.WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 分页获取分页
        /// </summary>
        /// <param name="pageFilter">过滤条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FO_CRUCIAL_LICENSE_JOB> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paged counterpart of OrderEntities, calling WitOrderPaged with the same null first
            // argument.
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
            // The id comes from the request, e.g. GET .../Delete?id=abc; if it is absent, null
            // reaches WitRealDelete unchecked.
            return base.WitRealDelete(id);
        }

        /// <summary>
        /// 更新信息
        /// </summary>
        /// <param name="entity">对象信息</param>
        /// <returns>是否成功</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FO_CRUCIAL_LICENSE_JOB entity)
        {
            // The body binds straight to the entity type, with no wrapper object.
            return base.WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新
        /// </summary>
        /// <param name="entity">对象集合</param>
        /// <returns>是否成功</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_FO_CRUCIAL_LICENSE_JOB> entity)
        {
            // The ?. operator hands null to WitBantchUpdate when the body is missing, instead of
            // throwing here.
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
            // The raw string is passed unsplit: ids=a,b,c reaches WitRealBatchDelete as "a,b,c".
            return base.WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 返回对象信息
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns>对象信息</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FO_CRUCIAL_LICENSE_JOB> Get([FromBody] KeywordFilter filter)
        {
            // Returns a single record from WitEntity. Which record is chosen when several match is
            // decided inside that helper.
            return base.WitEntity(null, filter);
        }
        #endregion
    }
}
