/*
 * Serves T_OP_MENU records under api/OP/Menu through NORNEZA.Utility.AuthorizeTreeApiController,
 * the tree-aware base class. It offers the same flat list, paging, single-record, update and
 * delete actions as the other controllers here. It adds TreeData, which returns the menus as
 * TreeNode<T_OP_MENU> items instead of plain entities. Each action only forwards its bound
 * arguments to an inherited method and returns that result unchanged, so how nodes are nested and
 * ordered is decided in the base class.
 */
using System.Linq.Expressions;
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.BaseData.Domain.Entities.OP;

namespace NORNEZA.LG.WebApi.Controllers.Api
{
    /// <summary>
    /// Combined with each action's Route, this gives paths such as POST api/OP/Menu/TreeData.
    /// </summary>
    [Route("api/OP/Menu")]
    public class MenuController : NORNEZA.Utility.AuthorizeTreeApiController<T_OP_MENU>
    {
        #region 查询
	
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_OP_MENU>> Entities([FromBody] KeywordFilter filter)
        {
            return base.WitEntities(null, filter);
        }
	
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_OP_MENU>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return base.WitOrderEntities(null, filter);
        }
	
        [HttpPost,Route("Paged")]
        public PagedActionResult<T_OP_MENU> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // KeywordPageFilter carries the page request. The result comes back as a
            // PagedActionResult rather than a JsonActionResult wrapper.
            return base.WitPaged(null, pageFilter);
        }
	
        [HttpPost,Route("OrderPaged")]
        public PagedActionResult<T_OP_MENU> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return base.WitOrderPaged(null, pageFilter);
        }
	
        #endregion
	
        #region 删除
	
        [HttpGet,Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The id comes from the URL rather than the body, because simple parameters without
            // FromBody bind from route values or the query string.
            return base.WitRealDelete(id);
        }

        #endregion
	
        #region 更新
	
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_OP_MENU entity)
        {
            return base.WitUpdate(entity);
        }

        #endregion
	
        #region 批量更新
	
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_OP_MENU> entity)
        {
            // When the body is empty, entity is null and the null-conditional operator sends null
            // to WitBantchUpdate rather than failing here.
            return base.WitBantchUpdate(entity?.Data);
        }

        #endregion
	
        #region 批量删除
	
        [HttpGet,Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The ids parameter is one string holding all the keys. How it is split into separate
            // keys is left to WitRealBatchDelete.
            return base.WitRealBatchDelete(ids);
        }
        #endregion
	
        #region 获取模型
	
        [HttpPost, Route("Get")]
        public JsonActionResult<T_OP_MENU> Get([FromBody] KeywordFilter filter)
        {
            return base.WitEntity(null, filter);
        }
        #endregion
	
        #region Tree
	
        [HttpPost, Route("TreeData")]
        public JsonActionResult<IEnumerable<TreeNode<T_OP_MENU>>> TreeData([FromBody] KeywordFilter filter)
        {
            // This action uses the same KeywordFilter body as Entities. The base
            // WitTreeOrderEntities call, given null as its first argument, returns
            // TreeNode<T_OP_MENU> items instead of bare menu entities.
            return base.WitTreeOrderEntities(null, filter);
        }

        #endregion
    }
}
