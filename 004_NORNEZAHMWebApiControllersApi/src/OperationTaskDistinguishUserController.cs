/*
 * Handles HTTP requests for the T_HM_OPERATION_TASK_DISTINGUISH_USER entity at
 * api/HM/OperationTaskDistinguishUser, covering list, ordered list, paged and ordered-paged reads,
 * a single-record read, insert-or-update, batch insert-or-update, and single and batch delete.
 * Each action only passes its bound argument to a Wit* helper inherited from
 * AuthorizeApiController<T>, where T is this entity, so the logic that answers a request lives in
 * the base class. Reads are POSTs whose filter sits in the body; deletes are GETs with ids in the
 * query string. No fields are declared, so nothing is shared between requests here.
 */
using NORNEZA.MS.Domain.Entities.HM;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    /// <summary>
    /// T_HM_OPERATION_TASK_DISTINGUISH_USER
    /// </summary> 
    [Route("api/HM/OperationTaskDistinguishUser")]
    public class OperationTaskDistinguishUserController : NORNEZA.Utility.AuthorizeApiController<NORNEZA.MS.Domain.Entities.HM.T_HM_OPERATION_TASK_DISTINGUISH_USER>
    {
        #region Default

        #region Gets

        /// <summary>
        /// Post /api/HM/OperationTaskDistinguishUser/Entities
        /// 获取OperationTaskDistinguishUser列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns> 
        [HttpPost]
        [Route("Entities")]
        public Infrastructure.Core.JsonActionResult<IEnumerable<T_HM_OPERATION_TASK_DISTINGUISH_USER>> Entities([FromBody] NORNEZA.Infrastructure.Core.KeywordFilter filter)
        {
            // Answers POST api/HM/OperationTaskDistinguishUser/Entities, joining the class prefix
            // and action route; the body filter plus a null first argument go to WitEntities.
            return WitEntities(null, filter);
        }        
        
        /// <summary>
        /// Post /api/HM/OperationTaskDistinguishUser/OrderEntities
        /// 根据排序获取OperationTaskDistinguishUser列表
        /// </summary>
        /// <returns></returns> 
        [HttpPost]
        [Route("OrderEntities")]
        public Infrastructure.Core.JsonActionResult<IEnumerable<T_HM_OPERATION_TASK_DISTINGUISH_USER>> OrderEntities([FromBody] NORNEZA.Infrastructure.Core.KeywordFilter filter)
        {
            // Same signature and result shape as Entities, but dispatched to WitOrderEntities,
            // which is where any ordering rule would reside.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// Post /api/HM/OperationTaskDistinguishUser/Paged
        /// 分页获取OperationTaskDistinguishUser列表
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public Infrastructure.Core.PagedActionResult<T_HM_OPERATION_TASK_DISTINGUISH_USER> Paged([FromBody] NORNEZA.Infrastructure.Core.KeywordPageFilter pageFilter)
        {
            // Switches to KeywordPageFilter input and a PagedActionResult output so the client
            // gets a page wrapper rather than a bare list.
            return WitPaged(null, pageFilter);
        }
        
        /// <summary>
        /// Post /api/HM/OperationTaskDistinguishUser/OrderPaged
        /// 根据排序获取OperationTaskDistinguishUser列表
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public Infrastructure.Core.PagedActionResult<T_HM_OPERATION_TASK_DISTINGUISH_USER> OrderPaged([FromBody] NORNEZA.Infrastructure.Core.KeywordPageFilter pageFilter)
        {
            // Identical to Paged apart from the helper, WitOrderPaged.
            return WitOrderPaged(null, pageFilter);
        }

        #endregion

        #region Saves

        /// <summary>
        /// Get /api/HM/OperationTaskDistinguishUser/Delete
        /// 根据id删除OperationTaskDistinguishUser实体
        /// </summary>
        /// <param name="id">记录id</param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public Infrastructure.Core.JsonActionResult<bool> Delete(string id)
        {
            // id is a query-string value because this GET has no route placeholder, e.g.
            // .../Delete?id=u1 binds "u1"; a request without id forwards null.
            return WitRealDelete(id);
        }

        /// <summary>
        /// post /api/HM/OperationTaskDistinguishUser/Update
        /// 插入或修改OperationTaskDistinguishUser实体
        /// </summary>
        /// <param name="entity">实体记录</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public Infrastructure.Core.JsonActionResult<bool> Update([FromBody] T_HM_OPERATION_TASK_DISTINGUISH_USER entity)
        {
            // Whatever entity the JSON body holds is passed to WitUpdate unchanged, with no
            // insert-or-update choice made in this action.
            return WitUpdate(entity);
        }
         /// <summary>
         /// post /api/HM/OperationTaskDistinguishUser/BatchUpdate
         /// 批量修改和新增OperationTaskDistinguishUser实体
         /// </summary>
         /// <param name="entity">实体记录</param>
         /// <returns></returns> 
        [HttpPost]
        [Route("BatchUpdate")]
        public Infrastructure.Core.JsonActionResult<bool> BatchUpdate([FromBody] BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_HM_OPERATION_TASK_DISTINGUISH_USER> entity)
        {    
            // Sends only the wrapper's Data to the helper; a null BatchUpdateModel turns into a
            // null argument through ?. rather than a crash in this action.
            return WitBantchUpdate(entity?.Data);
        }
        
        /// <summary>
        /// get /api/HM/OperationTaskDistinguishUser/BatchDelete
        /// 批量删除OperationTaskDistinguishUser实体
        /// </summary>
        /// <param name="ids">实体记录ID的集合，逗号分割各ID</param>
        /// <returns></returns> 
        [HttpGet]
        [Route("BatchDelete")]
        public Infrastructure.Core.JsonActionResult<bool> BatchDelete(string ids)
        {
            // The ids string is forwarded whole, e.g. ?ids=u1,u2 stays "u1,u2"; splitting belongs
            // to WitRealBatchDelete.
            return WitRealBatchDelete(ids);
        }

        #endregion

        #region Gets

        /// <summary>
        /// Post /api/HM/OperationTaskDistinguishUser/Get
        /// 获取OperationTaskDistinguishUser实体
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns> 
        [HttpPost]
        [Route("Get")]
        public Infrastructure.Core.JsonActionResult<T_HM_OPERATION_TASK_DISTINGUISH_USER> Get([FromBody] NORNEZA.Infrastructure.Core.KeywordFilter filter)
        {
            // Fetches one user entity by filter; it is a POST so the filter can be a JSON body.
            return WitEntity(null, filter);
        }

        #endregion

        #endregion
    }
}
