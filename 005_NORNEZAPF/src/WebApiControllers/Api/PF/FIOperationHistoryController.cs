/*
 * Exposes HTTP endpoints under api/PF/FIOperationHistory for T_PF_FLOW_INSTANCE_OPER_HIS records.
 * Each action hands its request straight to an inherited Wit* helper of AuthorizeApiController and
 * returns that helper's result unchanged. Reads take a KeywordFilter or KeywordPageFilter from the
 * POST body, and deletes take their ids from a GET query string. No action keeps state of its own
 * between calls.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using AutoMapper;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace NORNEZA.PF.WebApiControllers.Api.PF
{
    /// <summary>
    /// 流程操作历史表（s）
    /// </summary>
    [Route("api/PF/FIOperationHistory")]
    public class FIOperationHistoryController : NORNEZA.Utility.AuthorizeApiController<T_PF_FLOW_INSTANCE_OPER_HIS>
    {
        #region  基础调用
        /// <summary>
        /// 获取实体列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost("Entities")]
        public JsonActionResult<IEnumerable<T_PF_FLOW_INSTANCE_OPER_HIS>> Entities([FromBody]KeywordFilter filter)
        {
            // The first argument is null on every read action here, so the posted filter is the
            // only selection input this controller supplies.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 获取排序实体列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost("OrderEntities")]
        public JsonActionResult<IEnumerable<T_PF_FLOW_INSTANCE_OPER_HIS>> OrderEntities([FromBody]KeywordFilter filter)
        {
            // Same as Entities but routed to the ordering helper; the filter still carries all the
            // selection data.
            return WitOrderEntities(null, filter);
        }


        /// <summary>
        /// 获取分页数据
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost("Paged")]
        public PagedActionResult<T_PF_FLOW_INSTANCE_OPER_HIS> Paged([FromBody]KeywordPageFilter pageFilter)
        {
            // Paging values travel inside pageFilter, and this method adds nothing of its own to
            // them.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 排序获取分页数据
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost("OrderPaged")]
        public PagedActionResult<T_PF_FLOW_INSTANCE_OPER_HIS> OrderPaged([FromBody]KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 根据ID删除实体
        /// </summary>
        /// <param name="id">id</param>
        /// <returns></returns>
        [HttpGet("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Deletion is requested through GET with the id in the query string, not in a body.
            return WitDelete(id);
        }

        /// <summary>
        /// 更新实体
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost("Update")]
        public JsonActionResult<bool> Update([FromBody]T_PF_FLOW_INSTANCE_OPER_HIS entity)
        {
            // The whole entity comes from the JSON body and is passed on as bound, with no checks
            // made here.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 根据IDS批量删除实体
        /// </summary>
        /// <param name="ids">ids,以“,”分“割</param>
        /// <returns></returns>
        [HttpGet("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // ids is a single comma-separated string, as the parameter doc says, and is handed on
            // without being split.
            return WitBatchDelete(ids);
        }

        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost("Get")]
        public JsonActionResult<T_PF_FLOW_INSTANCE_OPER_HIS> Get([FromBody]KeywordFilter filter)
        {
            // Returns a single entity chosen by the filter rather than by an id.
            return WitEntity(null, filter);
        }
        #endregion
    }
}
