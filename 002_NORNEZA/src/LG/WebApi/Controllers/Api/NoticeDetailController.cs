/*
 * Serves T_OP_NOTICE_DETAIL records under api/OP/NoticeDetail, with each action delegating to
 * NORNEZA.Utility.AuthorizeApiController. It has the same nine actions as the notice controller.
 * Data flows in one step: ASP.NET Core binds the filter, entity, wrapper or key string, the action
 * hands it to the matching inherited method, and that method's result is returned as is. Nothing
 * is cached or shared between calls here.
 */
using System.Linq.Expressions;
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.BaseData.Domain.Entities.OP;

namespace NORNEZA.LG.WebApi.Controllers.Api
{
    /// <summary>
    /// With this prefix, the single-record lookup is reached at POST api/OP/NoticeDetail/Get.
    /// </summary>
    [Route("api/OP/NoticeDetail")]
    public class NoticeDetailController : NORNEZA.Utility.AuthorizeApiController<T_OP_NOTICE_DETAIL>
    {
        #region 查询
	
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_OP_NOTICE_DETAIL>> Entities([FromBody] KeywordFilter filter)
        {
            return base.WitEntities(null, filter);
        }
	
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_OP_NOTICE_DETAIL>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return base.WitOrderEntities(null, filter);
        }
	
        [HttpPost,Route("Paged")]
        public PagedActionResult<T_OP_NOTICE_DETAIL> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The paged actions bind a KeywordPageFilter rather than a KeywordFilter and return a
            // PagedActionResult.
            return base.WitPaged(null, pageFilter);
        }
	
        [HttpPost,Route("OrderPaged")]
        public PagedActionResult<T_OP_NOTICE_DETAIL> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitOrderPaged(null, pageFilter);
        }
	
        #endregion
	
        #region 删除
	
        [HttpGet,Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // GET is used here, so id binds from the URL, for example GET
            // api/OP/NoticeDetail/Delete?id=abc.
            return base.WitRealDelete(id);
        }

        #endregion
	
        #region 更新
	
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_OP_NOTICE_DETAIL entity)
        {
            return base.WitUpdate(entity);
        }

        #endregion
	
        #region 批量更新
	
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_OP_NOTICE_DETAIL> entity)
        {
            // The body is a BatchUpdateModel wrapper, and only its Data member is forwarded. If
            // the wrapper itself is null, null is forwarded.
            return base.WitBantchUpdate(entity?.Data);
        }

        #endregion
	
        #region 批量删除
	
        [HttpGet,Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // All keys arrive together as the single ids string, and splitting them is up to
            // WitRealBatchDelete.
            return base.WitRealBatchDelete(ids);
        }
        #endregion
	
        #region 获取模型
	
        [HttpPost, Route("Get")]
        public JsonActionResult<T_OP_NOTICE_DETAIL> Get([FromBody] KeywordFilter filter)
        {
            return base.WitEntity(null, filter);
        }
        #endregion
    }
}
