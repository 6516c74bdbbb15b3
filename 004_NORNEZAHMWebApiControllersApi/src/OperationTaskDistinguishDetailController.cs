/*
 * Serves the T_HM_OPERATION_TASK_DISTINGUISH_DETAIL entity over HTTP at
 * api/HM/OperationTaskDistinguishDetail, offering list, ordered list, paged and ordered-paged
 * reads, a single-record read, insert-or-update, batch insert-or-update, and single and batch
 * delete. Each action does nothing but forward its bound input to an inherited Wit* helper of
 * AuthorizeApiController<T>, where T is this entity. As a result the return types follow T and all
 * real work sits in the base class. Read filters come from POST bodies, delete ids from GET query
 * strings, and no fields are declared, so no state is shared between calls here.
 */
using NORNEZA.MS.Domain.Entities.HM;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    /// <summary>
    /// T_HM_OPERATION_TASK_DISTINGUISH_DETAIL
    /// </summary> 
    [Route("api/HM/OperationTaskDistinguishDetail")]
    public class OperationTaskDistinguishDetailController : NORNEZA.Utility.AuthorizeApiController<NORNEZA.MS.Domain.Entities.HM.T_HM_OPERATION_TASK_DISTINGUISH_DETAIL>
    {
        #region Default

        #region Gets

        /// <summary>
        /// Post /api/HM/OperationTaskDistinguishDetail/Entities
        /// 获取OperationTaskDistinguishDetail列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns> 
        [HttpPost]
        [Route("Entities")]
        public Infrastructure.Core.JsonActionResult<IEnumerable<T_HM_OPERATION_TASK_DISTINGUISH_DETAIL>> Entities([FromBody] NORNEZA.Infrastructure.Core.KeywordFilter filter)
        {
            // Full path is POST api/HM/OperationTaskDistinguishDetail/Entities; the body-bound
            // KeywordFilter and a literal null are passed straight to WitEntities.
            return WitEntities(null, filter);
        }        
        
        /// <summary>
        /// Post /api/HM/OperationTaskDistinguishDetail/OrderEntities
        /// 根据排序获取OperationTaskDistinguishDetail列表
        /// </summary>
        /// <returns></returns> 
        [HttpPost]
        [Route("OrderEntities")]
        public Infrastructure.Core.JsonActionResult<IEnumerable<T_HM_OPERATION_TASK_DISTINGUISH_DETAIL>> OrderEntities([FromBody] NORNEZA.Infrastructure.Core.KeywordFilter filter)
        {
            // Same input and result type as Entities, routed to WitOrderEntities, so both
            // endpoints differ only in the base-class helper they call.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// Post /api/HM/OperationTaskDistinguishDetail/Paged
        /// 分页获取OperationTaskDistinguishDetail列表
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public Infrastructure.Core.PagedActionResult<T_HM_OPERATION_TASK_DISTINGUISH_DETAIL> Paged([FromBody] NORNEZA.Infrastructure.Core.KeywordPageFilter pageFilter)
        {
            // Uses KeywordPageFilter in place of KeywordFilter, and the result comes back as a
            // PagedActionResult of detail rows rather than a plain list.
            return WitPaged(null, pageFilter);
        }
        
        /// <summary>
        /// Post /api/HM/OperationTaskDistinguishDetail/OrderPaged
        /// 根据排序获取OperationTaskDistinguishDetail列表
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public Infrastructure.Core.PagedActionResult<T_HM_OPERATION_TASK_DISTINGUISH_DETAIL> OrderPaged([FromBody] NORNEZA.Infrastructure.Core.KeywordPageFilter pageFilter)
        {
            // Mirrors Paged exactly except for delegating to WitOrderPaged.
            return WitOrderPaged(null, pageFilter);
        }

        #endregion

        #region Saves

        /// <summary>
        /// Get /api/HM/OperationTaskDistinguishDetail/Delete
        /// 根据id删除OperationTaskDistinguishDetail实体
        /// </summary>
        /// <param name="id">记录id</param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public Infrastructure.Core.JsonActionResult<bool> Delete(string id)
        {
            // A GET with no route template, so id comes from the query string, e.g.
            // .../Delete?id=7 binds "7"; an absent id reaches WitRealDelete as null.
            return WitRealDelete(id);
        }

        /// <summary>
        /// post /api/HM/OperationTaskDistinguishDetail/Update
        /// 插入或修改OperationTaskDistinguishDetail实体
        /// </summary>
        /// <param name="entity">实体记录</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public Infrastructure.Core.JsonActionResult<bool> Update([FromBody] T_HM_OPERATION_TASK_DISTINGUISH_DETAIL entity)
        {
            // The entity is deserialized from the request body and forwarded untouched, leaving
            // the insert-versus-update decision to WitUpdate.
            return WitUpdate(entity);
        }
         /// <summary>
         /// post /api/HM/OperationTaskDistinguishDetail/BatchUpdate
         /// 批量修改和新增OperationTaskDistinguishDetail实体
         /// </summary>
         /// <param name="entity">实体记录</param>
         /// <returns></returns> 
        [HttpPost]
        [Route("BatchUpdate")]
        public Infrastructure.Core.JsonActionResult<bool> BatchUpdate([FromBody] BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_HM_OPERATION_TASK_DISTINGUISH_DETAIL> entity)
        {    
            // Unwraps the BatchUpdateModel and forwards only its Data; with a null model the ?.
            // operator passes null on rather than failing here.
            return WitBantchUpdate(entity?.Data);
        }
        
        /// <summary>
        /// get /api/HM/OperationTaskDistinguishDetail/BatchDelete
        /// 批量删除OperationTaskDistinguishDetail实体
        /// </summary>
        /// <param name="ids">实体记录ID的集合，逗号分割各ID</param>
        /// <returns></returns> 
        [HttpGet]
        [Route("BatchDelete")]
        public Infrastructure.Core.JsonActionResult<bool> BatchDelete(string ids)
        {
            // The comma-separated list is not split in this action, e.g. ?ids=x,y reaches
            // WitRealBatchDelete as the single string "x,y".
            return WitRealBatchDelete(ids);
        }

        #endregion

        #region Gets

        /// <summary>
        /// Post /api/HM/OperationTaskDistinguishDetail/Get
        /// 获取OperationTaskDistinguishDetail实体
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns> 
        [HttpPost]
        [Route("Get")]
        public Infrastructure.Core.JsonActionResult<T_HM_OPERATION_TASK_DISTINGUISH_DETAIL> Get([FromBody] NORNEZA.Infrastructure.Core.KeywordFilter filter)
        {
            // POST rather than GET so the filter can be sent as a JSON body; the result is one
            // detail entity, not a collection.
            return WitEntity(null, filter);
        }

        #endregion

        #endregion
    }
}
