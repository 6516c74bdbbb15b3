/*
 * Serves T_HM_HAZARD_RECORD_DETAIL records under api/HM/HazardRecordDetail, with every endpoint
 * delegating in a single call to a Wit-prefixed method inherited from
 * AuthorizeApiController<T_HM_HAZARD_RECORD_DETAIL>. Reads bind their KeywordFilter or
 * KeywordPageFilter from the JSON body and pass null as the first helper argument. Edits send
 * entities from the body, deletes send query-string ids, and the controller itself keeps no state.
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
    /// 隐患登记信息明细 控制器
    /// </summary>
    [Route("api/HM/HazardRecordDetail")]
    
    public class HazardRecordDetailController : AuthorizeApiController<T_HM_HAZARD_RECORD_DETAIL>
    {
        #region 公共接口

        /// <summary>
        /// The null first argument and the body filter reach WitEntities exactly as received.
        /// </summary>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_HAZARD_RECORD_DETAIL>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_HAZARD_RECORD_DETAIL>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_HAZARD_RECORD_DETAIL> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_HAZARD_RECORD_DETAIL> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // This takes the same KeywordPageFilter as Paged but hands it to WitOrderPaged.
            return WitOrderPaged(null, pageFilter);
        }

       
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // With no {id} in the route, id binds from the query, as in Delete?id=abc.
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
        public JsonActionResult<bool> Update([FromBody] T_HM_HAZARD_RECORD_DETAIL entity)
        {
            // The posted entity goes to WitUpdate untouched, and this action adds no checks of its
            // own.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量编辑 control
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_HAZARD_RECORD_DETAIL> entity)
        {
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
            // ids travels unsplit, so ids=a,b reaches WitRealBatchDelete as the single string
            // "a,b".
            return WitRealBatchDelete(ids);
        }

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_HM_HAZARD_RECORD_DETAIL> Get([FromBody] KeywordFilter filter)
        {
            // This returns a single record, using the same null first argument and filter as
            // Entities.
            return WitEntity(null, filter);
        }

        
        #endregion

        #region private
        #endregion
    }
}
