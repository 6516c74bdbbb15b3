/*
 * Serves T_HM_HAZARD_RECORD_USER records under api/HM/HazardRecordUser, with each endpoint a
 * direct pass-through to an inherited Wit-prefixed helper of
 * AuthorizeApiController<T_HM_HAZARD_RECORD_USER>. Queries and edits take their input from the
 * JSON body, while Delete and BatchDelete take strings from the query. The controller keeps no
 * state, so the order in which its actions are called does not matter to it.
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
    /// 隐患登记信息人员 控制器
    /// </summary>
    [Route("api/HM/HazardRecordUser")]
    
    public class HazardRecordUserController : AuthorizeApiController<T_HM_HAZARD_RECORD_USER>
    {
        #region 公共接口

        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_HAZARD_RECORD_USER>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_HAZARD_RECORD_USER>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // This sends the same KeywordFilter and null first argument as Entities, but to
            // WitOrderEntities instead.
            return WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_HAZARD_RECORD_USER> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The KeywordPageFilter from the body goes to WitPaged, whose result is a
            // PagedActionResult.
            return WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_HAZARD_RECORD_USER> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

       
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The route has no {id} placeholder, so id binds from the query, as in Delete?id=abc.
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
        public JsonActionResult<bool> Update([FromBody] T_HM_HAZARD_RECORD_USER entity)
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
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_HAZARD_RECORD_USER> entity)
        {
            // A missing body makes entity null, and ?. then passes null as Data to WitBantchUpdate
            // rather than throwing here.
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
            // ids reaches WitRealBatchDelete unsplit, so ids=a,b,c arrives as the single string
            // "a,b,c".
            return WitRealBatchDelete(ids);
        }

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_HM_HAZARD_RECORD_USER> Get([FromBody] KeywordFilter filter)
        {
            // This returns one record instead of a list, with the same null first argument and
            // filter as Entities.
            return WitEntity(null, filter);
        }

        
        #endregion

        #region private
        #endregion
    }
}
