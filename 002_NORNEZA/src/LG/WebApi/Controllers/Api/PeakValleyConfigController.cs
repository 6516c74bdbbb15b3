/*
 * Serves T_OP_PEAK_VALLEY_CONFIG records under api/OP/PeakValleyConfig through
 * NORNEZA.Utility.AuthorizeApiController. Every action forwards to an inherited method and returns
 * its result unchanged, so this class adds only routes and parameter binding. POST actions read
 * JSON bodies for filters, entities or batch wrappers. GET actions take delete keys from the URL.
 * The query actions all pass null as their first base argument, so callers can shape results only
 * through the filter.
 */
using System.Linq.Expressions;
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.BaseData.Domain.Entities.OP;

namespace NORNEZA.LG.WebApi.Controllers.Api
{
    /// <summary>
    /// The class route joins each action route, so the batch update is at POST
    /// api/OP/PeakValleyConfig/BatchUpdate.
    /// </summary>
    [Route("api/OP/PeakValleyConfig")]
    public class PeakValleyConfigController : NORNEZA.Utility.AuthorizeApiController<T_OP_PEAK_VALLEY_CONFIG>
    {
        #region 查询
	
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_OP_PEAK_VALLEY_CONFIG>> Entities([FromBody] KeywordFilter filter)
        {
            return base.WitEntities(null, filter);
        }
	
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_OP_PEAK_VALLEY_CONFIG>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // This action takes the same KeywordFilter body as Entities but calls WitOrderEntities
            // instead of WitEntities.
            return base.WitOrderEntities(null, filter);
        }
	
        [HttpPost,Route("Paged")]
        public PagedActionResult<T_OP_PEAK_VALLEY_CONFIG> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitPaged(null, pageFilter);
        }
	
        [HttpPost,Route("OrderPaged")]
        public PagedActionResult<T_OP_PEAK_VALLEY_CONFIG> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitOrderPaged(null, pageFilter);
        }
	
        #endregion
	
        #region 删除
	
        [HttpGet,Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The id has no FromBody attribute and binds from the URL, for example GET
            // api/OP/PeakValleyConfig/Delete?id=abc.
            return base.WitRealDelete(id);
        }

        #endregion
	
        #region 更新
	
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_OP_PEAK_VALLEY_CONFIG entity)
        {
            // The whole entity comes from the JSON body and goes to WitUpdate without any check in
            // this method.
            return base.WitUpdate(entity);
        }

        #endregion
	
        #region 批量更新
	
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_OP_PEAK_VALLEY_CONFIG> entity)
        {
            // A missing body gives a null entity, and the null-conditional operator then passes
            // null rather than throwing.
            return base.WitBantchUpdate(entity?.Data);
        }

        #endregion
	
        #region 批量删除
	
        [HttpGet,Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The keys come in one ids string taken from the URL.
            return base.WitRealBatchDelete(ids);
        }
        #endregion
	
        #region 获取模型
	
        [HttpPost, Route("Get")]
        public JsonActionResult<T_OP_PEAK_VALLEY_CONFIG> Get([FromBody] KeywordFilter filter)
        {
            // This action uses the same KeywordFilter as the list actions but returns a single
            // T_OP_PEAK_VALLEY_CONFIG.
            return base.WitEntity(null, filter);
        }
        #endregion
    }
}
