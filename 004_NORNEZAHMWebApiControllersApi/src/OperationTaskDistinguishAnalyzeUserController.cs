/*
 * Exposes HTTP endpoints under api/HM/OperationTaskDistinguishAnalyzeUser for the
 * T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_USER entity: four list reads, a single-record read, an
 * insert-or-update, a batch insert-or-update, and single and batch delete by id. Every action is a
 * one-line hand-off to a Wit* helper inherited from AuthorizeApiController<T>, with T fixed to
 * this entity, so filtering, paging and persistence happen in the base class rather than here.
 * Reads take their filter from the JSON body of a POST, while deletes are GETs carrying ids in the
 * query string. The controller declares no fields, so calls share no state here and need no order.
 */
using NORNEZA.MS.Domain.Entities.HM;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    /// <summary>
    /// T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_USER
    /// </summary> 
    [Route("api/HM/OperationTaskDistinguishAnalyzeUser")]
    public class OperationTaskDistinguishAnalyzeUserController : NORNEZA.Utility.AuthorizeApiController<NORNEZA.MS.Domain.Entities.HM.T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_USER>
    {
        #region Default

        #region Gets

        /// <summary>
        /// Post /api/HM/OperationTaskDistinguishAnalyzeUser/Entities
        /// 获取OperationTaskDistinguishAnalyzeUser列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns> 
        [HttpPost]
        [Route("Entities")]
        public Infrastructure.Core.JsonActionResult<IEnumerable<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_USER>> Entities([FromBody] NORNEZA.Infrastructure.Core.KeywordFilter filter)
        {
            // Reached by POST api/HM/OperationTaskDistinguishAnalyzeUser/Entities, the class route
            // prefix joined to the action route; the KeywordFilter is bound from the JSON body,
            // and the leading null goes to the inherited helper unchanged.
            return WitEntities(null, filter);
        }        
        
        /// <summary>
        /// Post /api/HM/OperationTaskDistinguishAnalyzeUser/OrderEntities
        /// 根据排序获取OperationTaskDistinguishAnalyzeUser列表
        /// </summary>
        /// <returns></returns> 
        [HttpPost]
        [Route("OrderEntities")]
        public Infrastructure.Core.JsonActionResult<IEnumerable<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_USER>> OrderEntities([FromBody] NORNEZA.Infrastructure.Core.KeywordFilter filter)
        {
            // Takes the same body and the same null first argument as Entities; only the helper
            // differs, WitOrderEntities instead of WitEntities, so any ordering behaviour is
            // decided in the base class.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// Post /api/HM/OperationTaskDistinguishAnalyzeUser/Paged
        /// 分页获取OperationTaskDistinguishAnalyzeUser列表
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public Infrastructure.Core.PagedActionResult<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_USER> Paged([FromBody] NORNEZA.Infrastructure.Core.KeywordPageFilter pageFilter)
        {
            // Paged reads take a KeywordPageFilter rather than a KeywordFilter and return a
            // PagedActionResult instead of a JsonActionResult list.
            return WitPaged(null, pageFilter);
        }
        
        /// <summary>
        /// Post /api/HM/OperationTaskDistinguishAnalyzeUser/OrderPaged
        /// 根据排序获取OperationTaskDistinguishAnalyzeUser列表
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public Infrastructure.Core.PagedActionResult<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_USER> OrderPaged([FromBody] NORNEZA.Infrastructure.Core.KeywordPageFilter pageFilter)
        {
            // Ordered counterpart of Paged, with identical input and result types; only the
            // delegated helper changes, to WitOrderPaged.
            return WitOrderPaged(null, pageFilter);
        }

        #endregion

        #region Saves

        /// <summary>
        /// Get /api/HM/OperationTaskDistinguishAnalyzeUser/Delete
        /// 根据id删除OperationTaskDistinguishAnalyzeUser实体
        /// </summary>
        /// <param name="id">记录id</param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public Infrastructure.Core.JsonActionResult<bool> Delete(string id)
        {
            // id is bound from the query string because this is a GET whose route has no
            // placeholder, e.g. GET .../Delete?id=42 gives id "42"; a missing id arrives as null
            // and is passed on as is.
            return WitRealDelete(id);
        }

        /// <summary>
        /// post /api/HM/OperationTaskDistinguishAnalyzeUser/Update
        /// 插入或修改OperationTaskDistinguishAnalyzeUser实体
        /// </summary>
        /// <param name="entity">实体记录</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public Infrastructure.Core.JsonActionResult<bool> Update([FromBody] T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_USER entity)
        {
            // The whole entity is bound from the JSON body and handed to WitUpdate unmodified;
            // nothing in this action chooses between insert and update.
            return WitUpdate(entity);
        }
         /// <summary>
         /// post /api/HM/OperationTaskDistinguishAnalyzeUser/BatchUpdate
         /// 批量修改和新增OperationTaskDistinguishAnalyzeUser实体
         /// </summary>
         /// <param name="entity">实体记录</param>
         /// <returns></returns> 
        [HttpPost]
        [Route("BatchUpdate")]
        public Infrastructure.Core.JsonActionResult<bool> BatchUpdate([FromBody] BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_USER> entity)
        {    
            // Only the Data member of the wrapper is forwarded; the null-conditional operator
            // means a null body model hands the helper null instead of throwing a
            // NullReferenceException in this action.
            return WitBantchUpdate(entity?.Data);
        }
        
        /// <summary>
        /// get /api/HM/OperationTaskDistinguishAnalyzeUser/BatchDelete
        /// 批量删除OperationTaskDistinguishAnalyzeUser实体
        /// </summary>
        /// <param name="ids">实体记录ID的集合，逗号分割各ID</param>
        /// <returns></returns> 
        [HttpGet]
        [Route("BatchDelete")]
        public Infrastructure.Core.JsonActionResult<bool> BatchDelete(string ids)
        {
            // ids stays one raw string, e.g. ?ids=a,b,c arrives as "a,b,c"; any splitting is left
            // to WitRealBatchDelete.
            return WitRealBatchDelete(ids);
        }

        #endregion

        #region Gets

        /// <summary>
        /// Post /api/HM/OperationTaskDistinguishAnalyzeUser/Get
        /// 获取OperationTaskDistinguishAnalyzeUser实体
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns> 
        [HttpPost]
        [Route("Get")]
        public Infrastructure.Core.JsonActionResult<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_USER> Get([FromBody] NORNEZA.Infrastructure.Core.KeywordFilter filter)
        {
            // This single-record read is a POST so the KeywordFilter can travel in the body, and
            // it returns one entity rather than a list.
            return WitEntity(null, filter);
        }

        #endregion

        #endregion
    }
}
