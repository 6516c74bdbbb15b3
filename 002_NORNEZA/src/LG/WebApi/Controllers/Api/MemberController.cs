/*
 * Serves T_OP_MEMBER records over HTTP under api/OP/Member, and every action is a one-line
 * pass-through to a method inherited from NORNEZA.Utility.AuthorizeApiController. Reads, updates
 * and the batch update are POST requests with a JSON body. The two deletes are GET requests whose
 * keys bind from the request URL. The controller keeps no state of its own, so its actions can be
 * called in any order, and all filtering, paging, saving and wrapping of results happen in the
 * base methods.
 */
using System.Linq.Expressions;
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.BaseData.Domain.Entities.OP;

namespace NORNEZA.LG.WebApi.Controllers.Api
{
    /// <summary>
    /// This is the class-level route prefix, and each action's Route is appended to it, so Entities
    /// answers at POST api/OP/Member/Entities.
    /// </summary>
    [Route("api/OP/Member")]
    public class MemberController : NORNEZA.Utility.AuthorizeApiController<T_OP_MEMBER>
    {
        #region 查询
	
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_OP_MEMBER>> Entities([FromBody] KeywordFilter filter)
        {
            // The first argument is passed as null, so the filter bound from the JSON body is the
            // only input the caller supplies to the base query.
            return base.WitEntities(null, filter);
        }
	
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_OP_MEMBER>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return base.WitOrderEntities(null, filter);
        }
	
        [HttpPost,Route("Paged")]
        public PagedActionResult<T_OP_MEMBER> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitPaged(null, pageFilter);
        }
	
        [HttpPost,Route("OrderPaged")]
        public PagedActionResult<T_OP_MEMBER> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitOrderPaged(null, pageFilter);
        }
	
        #endregion
	
        #region 删除
	
        [HttpGet,Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The id parameter has no FromBody attribute, so it binds from route values or the
            // query string, for example GET api/OP/Member/Delete?id=abc.
            return base.WitRealDelete(id);
        }

        #endregion
	
        #region 更新
	
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_OP_MEMBER entity)
        {
            return base.WitUpdate(entity);
        }

        #endregion
	
        #region 批量更新
	
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_OP_MEMBER> entity)
        {
            // The null-conditional operator passes null instead of throwing when the body is
            // missing or does not bind, and only the Data member of the wrapper reaches the base
            // method.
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
        public JsonActionResult<T_OP_MEMBER> Get([FromBody] KeywordFilter filter)
        {
            return base.WitEntity(null, filter);
        }
        #endregion
    }
}
