/*
 * Provides the HTTP surface for T_HM_OPERATION_TASK_DISTINGUISH_FILE at
 * api/HM/OperationTaskDistinguishFile: plain, ordered, paged and ordered-paged list reads,
 * one-record lookup, insert-or-update, batch insert-or-update, and delete by one id or by several.
 * Every method is a single return statement that calls a Wit* helper inherited from
 * AuthorizeApiController<T>, with T set to this entity, so changing behaviour means changing or
 * overriding the base class. Filters are read from POST bodies and ids from GET query strings. The
 * controller keeps no fields of its own.
 */
using NORNEZA.MS.Domain.Entities.HM;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    /// <summary>
    /// T_HM_OPERATION_TASK_DISTINGUISH_FILE
    /// </summary> 
    [Route("api/HM/OperationTaskDistinguishFile")]
    public class OperationTaskDistinguishFileController : NORNEZA.Utility.AuthorizeApiController<NORNEZA.MS.Domain.Entities.HM.T_HM_OPERATION_TASK_DISTINGUISH_FILE>
    {
        #region Default

        #region Gets

        /// <summary>
        /// Post /api/HM/OperationTaskDistinguishFile/Entities
        /// 获取OperationTaskDistinguishFile列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns> 
        [HttpPost]
        [Route("Entities")]
        public Infrastructure.Core.JsonActionResult<IEnumerable<T_HM_OPERATION_TASK_DISTINGUISH_FILE>> Entities([FromBody] NORNEZA.Infrastructure.Core.KeywordFilter filter)
        {
            // Combined route is POST api/HM/OperationTaskDistinguishFile/Entities; the filter from
            // the body goes to WitEntities after a null first argument.
            return WitEntities(null, filter);
        }        
        
        /// <summary>
        /// Post /api/HM/OperationTaskDistinguishFile/OrderEntities
        /// 根据排序获取OperationTaskDistinguishFile列表
        /// </summary>
        /// <returns></returns> 
        [HttpPost]
        [Route("OrderEntities")]
        public Infrastructure.Core.JsonActionResult<IEnumerable<T_HM_OPERATION_TASK_DISTINGUISH_FILE>> OrderEntities([FromBody] NORNEZA.Infrastructure.Core.KeywordFilter filter)
        {
            // Differs from Entities only in calling WitOrderEntities; the body binding, null first
            // argument and JsonActionResult list type are the same.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// Post /api/HM/OperationTaskDistinguishFile/Paged
        /// 分页获取OperationTaskDistinguishFile列表
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public Infrastructure.Core.PagedActionResult<T_HM_OPERATION_TASK_DISTINGUISH_FILE> Paged([FromBody] NORNEZA.Infrastructure.Core.KeywordPageFilter pageFilter)
        {
            // Paging input is a KeywordPageFilter, and the answer is a PagedActionResult of file
            // rows instead of a JsonActionResult list.
            return WitPaged(null, pageFilter);
        }
        
        /// <summary>
        /// Post /api/HM/OperationTaskDistinguishFile/OrderPaged
        /// 根据排序获取OperationTaskDistinguishFile列表
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public Infrastructure.Core.PagedActionResult<T_HM_OPERATION_TASK_DISTINGUISH_FILE> OrderPaged([FromBody] NORNEZA.Infrastructure.Core.KeywordPageFilter pageFilter)
        {
            // Ordered variant of Paged; same parameter and result type, handled by WitOrderPaged.
            return WitOrderPaged(null, pageFilter);
        }

        #endregion

        #region Saves

        /// <summary>
        /// Get /api/HM/OperationTaskDistinguishFile/Delete
        /// 根据id删除OperationTaskDistinguishFile实体
        /// </summary>
        /// <param name="id">记录id</param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public Infrastructure.Core.JsonActionResult<bool> Delete(string id)
        {
            // As a GET without a route placeholder, id binds from the query string, e.g. ?id=abc
            // gives "abc"; without it, null is forwarded to WitRealDelete.
            return WitRealDelete(id);
        }

        /// <summary>
        /// post /api/HM/OperationTaskDistinguishFile/Update
        /// 插入或修改OperationTaskDistinguishFile实体
        /// </summary>
        /// <param name="entity">实体记录</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public Infrastructure.Core.JsonActionResult<bool> Update([FromBody] T_HM_OPERATION_TASK_DISTINGUISH_FILE entity)
        {
            // The body-bound entity goes to WitUpdate as received; whether it is inserted or
            // updated is decided by that helper, not here.
            return WitUpdate(entity);
        }
         /// <summary>
         /// post /api/HM/OperationTaskDistinguishFile/BatchUpdate
         /// 批量修改和新增OperationTaskDistinguishFile实体
         /// </summary>
         /// <param name="entity">实体记录</param>
         /// <returns></returns> 
        [HttpPost]
        [Route("BatchUpdate")]
        public Infrastructure.Core.JsonActionResult<bool> BatchUpdate([FromBody] BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_HM_OPERATION_TASK_DISTINGUISH_FILE> entity)
        {    
            // Forwards just the Data of the batch wrapper; if the model itself is null, ?. yields
            // null for the helper instead of an exception in this method.
            return WitBantchUpdate(entity?.Data);
        }
        
        /// <summary>
        /// get /api/HM/OperationTaskDistinguishFile/BatchDelete
        /// 批量删除OperationTaskDistinguishFile实体
        /// </summary>
        /// <param name="ids">实体记录ID的集合，逗号分割各ID</param>
        /// <returns></returns> 
        [HttpGet]
        [Route("BatchDelete")]
        public Infrastructure.Core.JsonActionResult<bool> BatchDelete(string ids)
        {
            // Receives the ids as one comma-separated string, e.g. ?ids=1,2,3 is "1,2,3", and
            // leaves parsing to WitRealBatchDelete.
            return WitRealBatchDelete(ids);
        }

        #endregion

        #region Gets

        /// <summary>
        /// Post /api/HM/OperationTaskDistinguishFile/Get
        /// 获取OperationTaskDistinguishFile实体
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns> 
        [HttpPost]
        [Route("Get")]
        public Infrastructure.Core.JsonActionResult<T_HM_OPERATION_TASK_DISTINGUISH_FILE> Get([FromBody] NORNEZA.Infrastructure.Core.KeywordFilter filter)
        {
            // Returns a single file entity; POST is used so the lookup filter can be posted as a
            // JSON body.
            return WitEntity(null, filter);
        }

        #endregion

        #endregion
    }
}
