/*
 * Exposes query, update and delete endpoints for T_HM_OPERATION_TASK_DEAL_MEASURE under
 * api/HM/OperationTaskDealMeasure, and each action is a single call to a helper inherited from
 * AuthorizeApiController<T>. Read actions take a JSON filter from the POST body and pass null as
 * the helper's first argument. Delete actions are GETs that read ids from the query string, and
 * update actions take the entity or a BatchUpdateModel from the body. Nothing is stored here, so
 * every result comes from the inherited helpers.
 */
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq.Expressions;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    /// <summary>
    /// 动火作业异动措施落实情况API
    /// </summary>
    [Route("api/HM/OperationTaskDealMeasure")]
    public class OperationTaskDealMeasureController : AuthorizeApiController<T_HM_OPERATION_TASK_DEAL_MEASURE>
    {
        /// <summary>
        /// 根据过滤器查询动火作业异动措施落实情况在前端分页
        /// </summary>
        /// <param name="filter">query</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_OPERATION_TASK_DEAL_MEASURE>> Entities([FromBody]KeywordFilter filter)
        {
            // Serves POST api/HM/OperationTaskDealMeasure/Entities and hands the filter to
            // WitEntities unchanged.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 根据过滤器查询动火作业异动措施落实情况并排序在前端分页
        /// </summary>
        /// <param name="filter">query</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_OPERATION_TASK_DEAL_MEASURE>> OrderEntities([FromBody]KeywordFilter filter)
        {
            // Takes the same input as Entities; only the helper differs, WitOrderEntities instead
            // of WitEntities.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 根据过滤器分页查询动火作业异动措施落实情况
        /// </summary>
        /// <param name="pageFilter">pageQuery</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_OPERATION_TASK_DEAL_MEASURE> Paged([FromBody]KeywordPageFilter pageFilter)
        {
            // The KeywordPageFilter body goes straight to WitPaged, which builds the
            // PagedActionResult.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 根据过滤器分页查询动火作业异动措施落实情况
        /// </summary>
        /// <param name="pageFilter">pageQuery</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_OPERATION_TASK_DEAL_MEASURE> OrderPaged([FromBody]KeywordPageFilter pageFilter)
        {
            // Its summary matches Paged, so only the route and the WitOrderPaged helper set it
            // apart.
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 根据Id删除动火作业异动措施落实情况
        /// </summary>
        /// <param name="id">动火作业异动措施落实情况Id</param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The route template has no {id}, so id binds from the query string, e.g. GET
            // .../Delete?id=abc.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新动火作业异动措施落实情况
        /// </summary>
        /// <param name="entity">动火作业异动措施落实情况</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody]T_HM_OPERATION_TASK_DEAL_MEASURE entity)
        {
            // The body binds to one entity and is forwarded without any check in this method.
            return WitUpdate(entity);
        }

        /// <summary>
        /// POST .../BatchUpdate takes a BatchUpdateModel wrapper, and only its Data member is read.
        /// </summary>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody]BatchUpdateModel<T_HM_OPERATION_TASK_DEAL_MEASURE> entity)
        {
            // The ?. operator turns a null wrapper into a null argument instead of throwing, so
            // WitBantchUpdate decides the outcome.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 根据id批量删除动火作业异动措施落实情况
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // All ids arrive as one query-string value; WitRealBatchDelete decides how to split
            // it.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 根据过滤器查询动火作业异动措施落实情况的详细信息
        /// </summary>
        /// <param name="filter">query</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_HM_OPERATION_TASK_DEAL_MEASURE> Get([FromBody]KeywordFilter filter)
        {
            // Returns a single record through WitEntity, using the same KeywordFilter shape as
            // Entities.
            return WitEntity(null, filter);
        }
    }
}
