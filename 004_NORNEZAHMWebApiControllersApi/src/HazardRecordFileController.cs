/*
 * Serves T_HM_HAZARD_RECORD_FILE records under api/HM/HazardRecordFile as a thin layer over
 * AuthorizeApiController<T_HM_HAZARD_RECORD_FILE>, with each action being one call to an inherited
 * Wit-prefixed helper. Read actions bind a keyword filter from the JSON body, updates bind
 * entities from the body, and deletes bind id strings from the query. No fields are kept, so
 * behaviour depends entirely on those base helpers.
 */
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Autofac;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.Infrastructure.Api;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    /// <summary>
    /// 隐患问题文件扩展 控制器
    /// </summary>
    [Route("api/HM/HazardRecordFile")]
    
    public class HazardRecordFileController : AuthorizeApiController<T_HM_HAZARD_RECORD_FILE>
    {
        #region 公共接口

        /// <summary>
        /// The KeywordFilter from the body is the second argument, and the first is fixed at null.
        /// </summary>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_HAZARD_RECORD_FILE>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_HAZARD_RECORD_FILE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_HAZARD_RECORD_FILE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The paging input is a KeywordPageFilter, and the result is a PagedActionResult
            // rather than a JsonActionResult.
            return WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_HAZARD_RECORD_FILE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

       
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // id is read from the query string because the route carries no {id}, and leaving it
            // out forwards null.
            return WitRealDelete(id);
        }

        #endregion

        #region 扩展接口（Acion）

        /// <summary>
        /// 编辑
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_HM_HAZARD_RECORD_FILE entity)
        {
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量编辑 control
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_HAZARD_RECORD_FILE> entity)
        {
            // The ?. operator covers a null body: Data becomes null and WitBantchUpdate receives
            // null instead of this line throwing.
            return WitBantchUpdate(entity?.Data);
        }


        /// <summary>
        /// 批量删除  逗号分割
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return WitRealBatchDelete(ids);
        }

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_HM_HAZARD_RECORD_FILE> Get([FromBody] KeywordFilter filter)
        {
            // This reads one T_HM_HAZARD_RECORD_FILE with the same arguments that Entities uses.
            return WitEntity(null, filter);
        }

        
        #endregion

        #region private
        #endregion
    }
}
