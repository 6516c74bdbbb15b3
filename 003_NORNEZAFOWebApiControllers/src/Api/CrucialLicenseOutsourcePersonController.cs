/*
 * Serves HTTP endpoints for T_FO_CRUCIAL_LICENSE_OUTSOURCE_PERSON records under
 * api/FO/CrucialLicenseOutsourcePerson. Each action forwards its bound input to one Wit helper
 * inherited from AuthorizeApiController and returns that helper's result. Queries are POSTs with a
 * filter body and a null first argument to the helper. Single and batch deletes are GETs with ids
 * read from the URL. No fields exist on this class, so calls need no particular order.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.FO;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.FO.WebApi.Controllers.Api
{
    /// <summary>
    ///T_FO_CRUCIAL_LICENSE_OUTSOURCE_PERSON控制器文件
    /// </summary>
    [Route("api/FO/CrucialLicenseOutsourcePerson")]
    public class CrucialLicenseOutsourcePersonController : AuthorizeApiController<T_FO_CRUCIAL_LICENSE_OUTSOURCE_PERSON>
    {
        #region 基本信息
        /// <summary>
        /// 获取全部信息
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns>全部数据</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FO_CRUCIAL_LICENSE_OUTSOURCE_PERSON>> Entities([FromBody] KeywordFilter filter)
        {
            // Reached at POST api/FO/CrucialLicenseOutsourcePerson/Entities. Other than the
            // client's KeywordFilter, this action supplies only null.
            return base.WitEntities(null, filter);
        }
        /// <summary>
        /// 获取全部信息
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns>全部数据</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FO_CRUCIAL_LICENSE_OUTSOURCE_PERSON>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Differs from Entities in one respect: it calls WitOrderEntities.
            return base.WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 分页获取分页
        /// </summary>
        /// <param name="pageFilter">过滤条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FO_CRUCIAL_LICENSE_OUTSOURCE_PERSON> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The KeywordPageFilter body carries the paging settings, and the result type is
            // PagedActionResult rather than JsonActionResult.
            return base.WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 分页获取分页
        /// </summary>
        /// <param name="pageFilter">过滤条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FO_CRUCIAL_LICENSE_OUTSOURCE_PERSON> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // The paged version of OrderEntities, again passing null as the first argument.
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
            // The id comes from the URL, e.g. GET .../Delete?id=abc. This action does not check
            // it, so a missing id reaches WitRealDelete as null.
            return base.WitRealDelete(id);
        }

        /// <summary>
        /// 更新信息
        /// </summary>
        /// <param name="entity">对象信息</param>
        /// <returns>是否成功</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FO_CRUCIAL_LICENSE_OUTSOURCE_PERSON entity)
        {
            // The posted JSON is bound to the entity type directly, unlike BatchUpdate, which
            // unwraps a Data property.
            return base.WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新
        /// </summary>
        /// <param name="entity">对象集合</param>
        /// <returns>是否成功</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_FO_CRUCIAL_LICENSE_OUTSOURCE_PERSON> entity)
        {
            // If the body is null, entity?.Data becomes null and is passed to WitBantchUpdate
            // without throwing here.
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
            // ids=a,b,c reaches WitRealBatchDelete unchanged as "a,b,c"; splitting is left to that
            // helper.
            return base.WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 返回对象信息
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns>对象信息</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FO_CRUCIAL_LICENSE_OUTSOURCE_PERSON> Get([FromBody] KeywordFilter filter)
        {
            // Returns one record from WitEntity with the same arguments as Entities; which match
            // wins is settled in that helper.
            return base.WitEntity(null, filter);
        }
        #endregion
    }
}
