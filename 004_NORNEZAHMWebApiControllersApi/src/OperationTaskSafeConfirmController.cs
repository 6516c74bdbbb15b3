/*
 * Exposes T_HM_OPERATION_TASK_SAFE_CONFIRM over HTTP at api/HM/OperationTaskSafeConfirm with list,
 * ordered list, paged and ordered-paged reads, a one-record read, insert-or-update, batch
 * insert-or-update, and single and batch delete. Every action forwards its bound request data to
 * an inherited Wit* helper of AuthorizeApiController<T>, with T bound to this entity, and returns
 * that helper's result unchanged. Read filters travel in POST bodies, delete ids in GET query
 * strings. The class declares no fields, so calls neither share state nor depend on order here.
 */
using NORNEZA.MS.Domain.Entities.HM;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    /// <summary>
    /// T_HM_OPERATION_TASK_SAFE_CONFIRM
    /// </summary> 
    [Route("api/HM/OperationTaskSafeConfirm")]
    public class OperationTaskSafeConfirmController : NORNEZA.Utility.AuthorizeApiController<NORNEZA.MS.Domain.Entities.HM.T_HM_OPERATION_TASK_SAFE_CONFIRM>
    {
        #region Default

        #region Gets

        /// <summary>
        /// Post /api/HM/OperationTaskSafeConfirm/Entities
        /// 获取OperationTaskSafeConfirm列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns> 
        [HttpPost]
        [Route("Entities")]
        public Infrastructure.Core.JsonActionResult<IEnumerable<T_HM_OPERATION_TASK_SAFE_CONFIRM>> Entities([FromBody] NORNEZA.Infrastructure.Core.KeywordFilter filter)
        {
            // Route resolves to POST api/HM/OperationTaskSafeConfirm/Entities; the KeywordFilter
            // body and a null first argument are handed to WitEntities.
            return WitEntities(null, filter);
        }        
        
        /// <summary>
        /// Post /api/HM/OperationTaskSafeConfirm/OrderEntities
        /// 根据排序获取OperationTaskSafeConfirm列表
        /// </summary>
        /// <returns></returns> 
        [HttpPost]
        [Route("OrderEntities")]
        public Infrastructure.Core.JsonActionResult<IEnumerable<T_HM_OPERATION_TASK_SAFE_CONFIRM>> OrderEntities([FromBody] NORNEZA.Infrastructure.Core.KeywordFilter filter)
        {
            // Uses the same body filter as Entities but calls WitOrderEntities, so the two
            // endpoints diverge only inside the base class.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// Post /api/HM/OperationTaskSafeConfirm/Paged
        /// 分页获取OperationTaskSafeConfirm列表
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public Infrastructure.Core.PagedActionResult<T_HM_OPERATION_TASK_SAFE_CONFIRM> Paged([FromBody] NORNEZA.Infrastructure.Core.KeywordPageFilter pageFilter)
        {
            // Accepts a KeywordPageFilter and returns a PagedActionResult, the page-oriented
            // counterpart of the list endpoints.
            return WitPaged(null, pageFilter);
        }
        
        /// <summary>
        /// Post /api/HM/OperationTaskSafeConfirm/OrderPaged
        /// 根据排序获取OperationTaskSafeConfirm列表
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public Infrastructure.Core.PagedActionResult<T_HM_OPERATION_TASK_SAFE_CONFIRM> OrderPaged([FromBody] NORNEZA.Infrastructure.Core.KeywordPageFilter pageFilter)
        {
            // Same contract as Paged, delegated to WitOrderPaged instead.
            return WitOrderPaged(null, pageFilter);
        }

        #endregion

        #region Saves

        /// <summary>
        /// Get /api/HM/OperationTaskSafeConfirm/Delete
        /// 根据id删除OperationTaskSafeConfirm实体
        /// </summary>
        /// <param name="id">记录id</param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public Infrastructure.Core.JsonActionResult<bool> Delete(string id)
        {
            // Bound from the query string since this GET route has no placeholder, e.g. ?id=9
            // gives "9"; omitting it sends null to WitRealDelete.
            return WitRealDelete(id);
        }

        /// <summary>
        /// post /api/HM/OperationTaskSafeConfirm/Update
        /// 插入或修改OperationTaskSafeConfirm实体
        /// </summary>
        /// <param name="entity">实体记录</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public Infrastructure.Core.JsonActionResult<bool> Update([FromBody] T_HM_OPERATION_TASK_SAFE_CONFIRM entity)
        {
            // The posted entity is forwarded as is; WitUpdate, not this action, decides between
            // inserting and updating.
            return WitUpdate(entity);
        }
         /// <summary>
         /// post /api/HM/OperationTaskSafeConfirm/BatchUpdate
         /// 批量修改和新增OperationTaskSafeConfirm实体
         /// </summary>
         /// <param name="entity">实体记录</param>
         /// <returns></returns> 
        [HttpPost]
        [Route("BatchUpdate")]
        public Infrastructure.Core.JsonActionResult<bool> BatchUpdate([FromBody] BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_HM_OPERATION_TASK_SAFE_CONFIRM> entity)
        {    
            // Only Data from the batch model is forwarded, and the ?. operator turns a null model
            // into a null argument instead of an exception in this action.
            return WitBantchUpdate(entity?.Data);
        }
        
        /// <summary>
        /// get /api/HM/OperationTaskSafeConfirm/BatchDelete
        /// 批量删除OperationTaskSafeConfirm实体
        /// </summary>
        /// <param name="ids">实体记录ID的集合，逗号分割各ID</param>
        /// <returns></returns> 
        [HttpGet]
        [Route("BatchDelete")]
        public Infrastructure.Core.JsonActionResult<bool> BatchDelete(string ids)
        {
            // ids is kept as one raw string, e.g. ?ids=a,b arrives as "a,b", for
            // WitRealBatchDelete to interpret.
            return WitRealBatchDelete(ids);
        }

        #endregion

        #region Gets

        /// <summary>
        /// Post /api/HM/OperationTaskSafeConfirm/Get
        /// 获取OperationTaskSafeConfirm实体
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns> 
        [HttpPost]
        [Route("Get")]
        public Infrastructure.Core.JsonActionResult<T_HM_OPERATION_TASK_SAFE_CONFIRM> Get([FromBody] NORNEZA.Infrastructure.Core.KeywordFilter filter)
        {
            // Returns a single safe-confirm entity; POST lets the KeywordFilter be supplied as a
            // JSON body.
            return WitEntity(null, filter);
        }

        #endregion

        #endregion
    }
}
