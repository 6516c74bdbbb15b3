/*
 * Serves api/PF/FlowSchemes for T_PF_FLOW_SCHEME records, with the CORS policy "AllowAllPolicy"
 * applied to the class. Reads go through the inherited Wit* helpers, and deletes use the WitReal*
 * variants. Update parses a JSON string itself before calling UpdateEntity. GetFlowScheme wraps an
 * id in a KeywordFilter and lets IPFFlowService build the response.
 */
using NORNEZA.BaseData.Domain.ApiModel;
using NORNEZA.BaseData.Domain.ApiModel.Flow;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using AutoMapper;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace NORNEZA.PF.WebApiControllers.Api.PF
{
    /// <summary>
    /// 流程模板（s）
    /// </summary>
    [Route("api/PF/FlowSchemes")]
    [EnableCors("AllowAllPolicy")]
    public class FlowSchemesController : NORNEZAApiController<T_PF_FLOW_SCHEME>
    {
        #region  基础调用
        /// <summary>
        /// 获取实体列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost("Entities")]
        public JsonActionResult<IEnumerable<T_PF_FLOW_SCHEME>> Entities([FromBody]KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 获取排序实体列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost("OrderEntities")]
        public JsonActionResult<IEnumerable<T_PF_FLOW_SCHEME>> OrderEntities([FromBody]KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }


        /// <summary>
        /// 获取分页数据
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost("Paged")]
        public PagedActionResult<T_PF_FLOW_SCHEME> Paged([FromBody]KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 排序获取分页数据
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost("OrderPaged")]
        public PagedActionResult<T_PF_FLOW_SCHEME> OrderPaged([FromBody]KeywordPageFilter pageFilter)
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
            // Calls WitRealDelete, whereas the FlowInstance and operation-history controllers call
            // WitDelete.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新实体
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost("Update")]
        public JsonActionResult<bool> Update(string model)
        {
            // model is bound as a plain string parameter, not from the body, and holds the scheme
            // as JSON text.
            return SafeExecute(() => {
                // Null or empty text skips the update and still returns true.
                if (!string.IsNullOrEmpty(model))
                {
                    var schemeModel = JsonConvert.DeserializeObject<T_PF_FLOW_SCHEME>(model);
                    // The JSON literal "null" deserializes to null, which also falls through to
                    // true without any update.
                    if (schemeModel != null)
                    {
                        // Only this path returns UpdateEntity's result; every other path reports
                        // true.
                        return this.UpdateEntity(schemeModel);
                    }
                }
                return true;
            });
        }

        /// <summary>
        /// 根据IDS批量删除实体
        /// </summary>
        /// <param name="ids">ids,以“,”分“割</param>
        /// <returns></returns>
        [HttpGet("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // Uses the real-delete variant like Delete, and ids is passed on as the
            // comma-separated string.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost("Get")]
        public JsonActionResult<T_PF_FLOW_SCHEME> Get([FromBody]KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }

        #endregion

        /// <summary>
        /// 获取流程模板
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet("GetFlowScheme")]
        public JsonActionResult<FlowSchemeResponse> GetFlowScheme(string id)
        {
            return SafeExecute(() => {
                // Resolved from ServiceLocator on each call, since this controller has no injected
                // flow service.
                var svr = ServiceLocator.Instance.GetService<IPFFlowService>();
                KeywordFilter filter = new KeywordFilter();
                // The id becomes the filter's Keyword, and no other filter field is set.
                filter.Keyword = id;
                return svr.GetFlowScheme(filter);
            });
        }
    }
}
