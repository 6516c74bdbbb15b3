/*
 * Serves T_OP_NOTICE records under api/OP/Notice by forwarding each request to a method inherited
 * from NORNEZA.Utility.AuthorizeApiController. There are query actions (list, ordered list, page,
 * ordered page, single record), single and batch update, and single and batch delete. Each action
 * returns the base result unchanged. Query and update actions read JSON bodies through FromBody,
 * while the deletes take plain string keys from the request URL.
 */
using System.Linq.Expressions;
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.BaseData.Domain.Entities.OP;

namespace NORNEZA.LG.WebApi.Controllers.Api
{
    /// <summary>
    /// Each action's Route is appended to this prefix, for example POST api/OP/Notice/Paged.
    /// </summary>
    [Route("api/OP/Notice")]
    public class NoticeController : NORNEZA.Utility.AuthorizeApiController<T_OP_NOTICE>
    {
        #region 查询
	
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_OP_NOTICE>> Entities([FromBody] KeywordFilter filter)
        {
            // Null is passed as the first argument to the base call, leaving the body's
            // KeywordFilter as the caller's only input.
            return base.WitEntities(null, filter);
        }
	
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_OP_NOTICE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return base.WitOrderEntities(null, filter);
        }
	
        [HttpPost,Route("Paged")]
        public PagedActionResult<T_OP_NOTICE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitPaged(null, pageFilter);
        }
	
        [HttpPost,Route("OrderPaged")]
        public PagedActionResult<T_OP_NOTICE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitOrderPaged(null, pageFilter);
        }
	
        #endregion
	
        #region 删除
	
        [HttpGet,Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The id binds from route values or the query string, as in GET
            // api/OP/Notice/Delete?id=abc.
            return base.WitRealDelete(id);
        }

        #endregion
	
        #region 更新
	
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_OP_NOTICE entity)
        {
            return base.WitUpdate(entity);
        }

        #endregion
	
        #region 批量更新
	
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_OP_NOTICE> entity)
        {
            // Because of the null-conditional operator, an absent body yields a null argument
            // rather than an exception in this method.
            return base.WitBantchUpdate(entity?.Data);
        }

        #endregion
	
        #region 批量删除
	
        [HttpGet,Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return base.WitRealBatchDelete(ids);
        }
        #endregion
	
        #region 获取模型
	
        [HttpPost, Route("Get")]
        public JsonActionResult<T_OP_NOTICE> Get([FromBody] KeywordFilter filter)
        {
            // This action takes the same KeywordFilter as the list actions but is typed to return
            // one T_OP_NOTICE instead of a collection.
            return base.WitEntity(null, filter);
        }
        #endregion
    }
}
