/*
 * Provides HTTP access to T_HM_HAZARD_TASK_FILE records under api/HM/HazardTaskFile. Every action
 * only forwards its bound input to the corresponding Wit method inherited from
 * AuthorizeApiController. Behaviour such as filtering, paging, saving and deletion is therefore
 * defined there, not in this class. POST actions bind a JSON body and GET actions bind
 * query-string values.
 */
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using NORNEZA.BaseData.Domain.ApiModel.PF;



namespace NORNEZA.HM.WebApi.Controllers.Api
{
    /// <summary>
    /// HM任务附件
    /// </summary>
    [Route("api/HM/HazardTaskFile")]
    public class HazardTaskFileController : AuthorizeApiController<T_HM_HAZARD_TASK_FILE>
    {
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="filter">查询条件</param>
        /// <returns>返回查询数据集</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_HAZARD_TASK_FILE>> Entities([FromBody] KeywordFilter filter)
        {
            // Routed as POST api/HM/HazardTaskFile/Entities; the filter is passed on without
            // checks.
            return WitEntities(filter: filter);
        }



        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="filter">查询条件</param>
        /// <returns>返回查询数据集</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_HAZARD_TASK_FILE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Mirrors Entities except for calling WitOrderEntities, so any difference in the
            // results comes from the base type.
            return WitOrderEntities(filter: filter);
        }



        /// <summary>
        /// 分页查询
        /// </summary>
        /// <param name="pageFilter">查询条件</param>
        /// <returns>返回查询数据集</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_HAZARD_TASK_FILE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // WitPaged builds the page from the posted KeywordPageFilter; this action returns it
            // unchanged.
            return WitPaged(pageFilter: pageFilter);
        }



        /// <summary>
        /// 分页查询
        /// </summary>
        /// <param name="pageFilter">查询条件</param>
        /// <returns>返回查询数据集</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_HAZARD_TASK_FILE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(pageFilter: pageFilter);
        }


        /// <summary>
        /// 删除,真删除
        /// </summary>
        /// <param name="id"></param>
        /// <returns>删除结果：成功True,失败False</returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The id comes from the query, e.g. Delete?id=x9 gives "x9"; if omitted, it reaches
            // WitRealDelete as null.
            return WitRealDelete(id);
        }



        /// <summary>
        /// 单个更新
        /// </summary>
        /// <param name="entity">单个</param>
        /// <returns>返回更新结果成功True,失败False</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_HM_HAZARD_TASK_FILE entity)
        {
            // Passes the deserialized T_HM_HAZARD_TASK_FILE straight to WitUpdate, null included.
            return WitUpdate(entity: entity);
        }



        /// <summary>
        /// 批量更新（ID存在更新，不存在插入）
        /// </summary>
        /// <param name="entity">集合</param>
        /// <returns>返回更新结果成功True，失败False</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_HM_HAZARD_TASK_FILE> entity)
        {
            // Forwards only Data from the wrapper; through ?., a null body becomes a null argument
            // rather than an exception here.
            return WitBantchUpdate(entity?.Data);
        }


        /// <summary>
        /// 批量删除,真删除
        /// </summary>
        /// <param name="ids">Id以逗号拼接字符串,传统格式</param>
        /// <returns>删除结果：成功True,失败False</returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The comma-joined ids, such as ids=3,4, stay one string here and are handled by
            // WitRealBatchDelete.
            return WitRealBatchDelete(ids);
        }


        /// <summary>
        /// 根据条件查询单个实体
        /// </summary>
        /// <param name="filter">查询的lambad条件表达式</param>
        /// <returns>返回实体</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_HM_HAZARD_TASK_FILE> Get([FromBody] KeywordFilter filter)
        {
            // Single-record lookup by posted filter; which record is returned depends on
            // WitEntity.
            return WitEntity(filter: filter);
        }
    }
}
