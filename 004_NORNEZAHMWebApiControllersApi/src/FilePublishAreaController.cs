/*
 * Serves T_HM_FILE_PUBLISH_AREA records under api/HM/FilePublishArea by forwarding every action
 * straight to an inherited Wit-prefixed helper of AuthorizeApiController<T_HM_FILE_PUBLISH_AREA>.
 * List, paged and single-record reads take their filter from the JSON request body, and deletes
 * take plain strings from the query string. Nothing is stored on the controller, so all data
 * access lives in the base class.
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
    /// 文件下发区域 控制器
    /// </summary>
    [Route("api/HM/FilePublishArea")]
    
    public class FilePublishAreaController : AuthorizeApiController<T_HM_FILE_PUBLISH_AREA>
    {
        #region 公共接口

        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_FILE_PUBLISH_AREA>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }

        /// <summary>
        /// The input is identical to Entities; only the helper differs, WitOrderEntities instead of
        /// WitEntities.
        /// </summary>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_FILE_PUBLISH_AREA>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// Paged reads return PagedActionResult rather than JsonActionResult and expect a
        /// KeywordPageFilter, not a KeywordFilter.
        /// </summary>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_FILE_PUBLISH_AREA> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_FILE_PUBLISH_AREA> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

       
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // id comes from the query string because the route template carries no parameter, and
            // a request without it passes null on.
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
        public JsonActionResult<bool> Update([FromBody] T_HM_FILE_PUBLISH_AREA entity)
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
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_FILE_PUBLISH_AREA> entity)
        {
            // If the body is absent, entity is null and ?. yields null for Data rather than
            // throwing a NullReferenceException in this method.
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
        public JsonActionResult<T_HM_FILE_PUBLISH_AREA> Get([FromBody] KeywordFilter filter)
        {
            // Unlike Entities, this returns one T_HM_FILE_PUBLISH_AREA, yet it passes the same
            // null first argument and body filter.
            return WitEntity(null, filter);
        }

        
        #endregion

        #region private
        #endregion
    }
}
