/*
 * Serves HTTP endpoints for T_FO_CRUCIAL_LICENSE_JOB_OUTSOURCE records under
 * api/FO/CrucialLicenseJobOutsource, and each action returns the result of a Wit helper inherited
 * from AuthorizeApiController. Reads post a KeywordFilter or KeywordPageFilter body and send null
 * as the helper's first argument. Deletes use GET with ids in the URL. No fields are declared, so
 * the actions share no state and need no set call order.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.FO;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.FO.WebApi.Controllers.Api
{
    /// <summary>
    ///T_FO_CRUCIAL_LICENSE_JOB_OUTSOURCE控制器文件
    /// </summary>
    [Route("api/FO/CrucialLicenseJobOutsource")]
    public class CrucialLicenseJobOutsourceController : AuthorizeApiController<T_FO_CRUCIAL_LICENSE_JOB_OUTSOURCE>
    {
        #region 基本信息
        /// <summary>
        /// 获取全部信息
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns>全部数据</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FO_CRUCIAL_LICENSE_JOB_OUTSOURCE>> Entities([FromBody] KeywordFilter filter)
        {
            // Called as POST api/FO/CrucialLicenseJobOutsource/Entities. Besides the body's
            // KeywordFilter, the null first argument adds no condition of its own.
            return base.WitEntities(null, filter);
        }
        /// <summary>
        /// 获取全部信息
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns>全部数据</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FO_CRUCIAL_LICENSE_JOB_OUTSOURCE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Identical to Entities except that it goes through WitOrderEntities.
            return base.WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 分页获取分页
        /// </summary>
        /// <param name="pageFilter">过滤条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FO_CRUCIAL_LICENSE_JOB_OUTSOURCE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The page settings are read from KeywordPageFilter, and the response type is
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
        public PagedActionResult<T_FO_CRUCIAL_LICENSE_JOB_OUTSOURCE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paged form of OrderEntities, with the same null first argument.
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
            // The id is read from the URL, e.g. GET .../Delete?id=abc. A missing id arrives at
            // WitRealDelete as null, since this action does no validation.
            return base.WitRealDelete(id);
        }

        /// <summary>
        /// 更新信息
        /// </summary>
        /// <param name="entity">对象信息</param>
        /// <returns>是否成功</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FO_CRUCIAL_LICENSE_JOB_OUTSOURCE entity)
        {
            // The JSON body maps directly onto the entity. BatchUpdate, by contrast, reads its
            // records from a wrapper's Data property.
            return base.WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新
        /// </summary>
        /// <param name="entity">对象集合</param>
        /// <returns>是否成功</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_FO_CRUCIAL_LICENSE_JOB_OUTSOURCE> entity)
        {
            // With entity?.Data, a null body sends null to WitBantchUpdate rather than causing a
            // NullReferenceException in this method.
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
            // The ids text is not split here: ids=a,b,c is passed on as the single string "a,b,c".
            return base.WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 返回对象信息
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns>对象信息</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FO_CRUCIAL_LICENSE_JOB_OUTSOURCE> Get([FromBody] KeywordFilter filter)
        {
            // Returns one record through WitEntity. If the filter matches more than one, that
            // helper decides which is returned.
            return base.WitEntity(null, filter);
        }
        #endregion
    }
}
