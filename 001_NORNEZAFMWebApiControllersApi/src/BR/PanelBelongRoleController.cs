/*
 * Serves the table that groups home-page applications by permission, under api/FM/PanelBelongRole.
 * Each action is a single call to a helper inherited from AuthorizeApiController, forwarding the
 * request body or query value without change. The read actions all receive a keyword filter and
 * null as the helper's first argument, so filtering rests entirely on what the client posts.
 * Writes cover one update, one delete by id, and a delete by a comma-separated ID list.
 */
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;

namespace NORNEZA.FM.WebApi.Controllers.Api.BR
{
    /// <summary>
    /// 首页应用权限分组表
    /// </summary>
    [Route("api/FM/PanelBelongRole")]
    public class PanelBelongRoleController : AuthorizeApiController<T_FM_PANEL_BELONG_ROLE>
    {
     	#region api/FM/PanelBelongRole/Entities - 实体列表
        /// <summary>
        /// 实体列表
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns></returns>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_PANEL_BELONG_ROLE>> Entities([FromBody] KeywordFilter filter)
        {
            // The filter reaches WitEntities exactly as posted; null as the first argument adds no
            // condition from this controller.
            return WitEntities(null, filter);
        }
        #endregion

        #region api/FM/PanelBelongRole/OrderEntities - 实体列表（排序）
        /// <summary>
        /// 实体列表
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns></returns>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_PANEL_BELONG_ROLE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Takes the same input as Entities; only the helper it is handed to differs.
            return WitOrderEntities(null, filter);
        }
        #endregion

        #region api/FM/PanelBelongRole/Paged - 实体列表（翻页）
        /// <summary>
        /// 实体列表（翻页）
        /// </summary>
        /// <param name="pageFilter">过滤器</param>
        /// <returns></returns>
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_FM_PANEL_BELONG_ROLE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // KeywordPageFilter carries the page settings along with the keyword, and the reply is
            // a PagedActionResult holding the page and its total.
            return WitPaged(null, pageFilter);
        }
        #endregion

        #region api/FM/PanelBelongRole/OrderPaged - 实体列表（翻页，排序）
        /// <summary>
        /// 实体列表（翻页，排序）
        /// </summary>
        /// <param name="pageFilter">过滤器</param>
        /// <returns></returns>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_FM_PANEL_BELONG_ROLE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }
        #endregion
        
        #region api/FM/PanelBelongRole/Delete - 刪除数据
        /// <summary>
        /// 物理删除数据
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns></returns>
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Because this is a GET action, id is read from the query string, not the body.
            return WitRealDelete(id);
        }
        #endregion

        #region api/FM/PanelBelongRole/Update - 新增保存
        /// <summary>
        /// 新增保存
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_PANEL_BELONG_ROLE entity)
        {
            // WitUpdate receives the posted row with nothing changed on it in this action.
            return WitUpdate(entity);
        }
        #endregion

        #region api/FM/PanelBelongRole/BatchDelete - 批量刪除数据
        /// <summary>
        /// 批量物理删除数据
        /// </summary>
        /// <param name="ids">ID集(用英文逗号分开)</param>
        /// <returns></returns>
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // ids is one query-string value with IDs separated by English commas, such as "a,b"
            // for two rows, forwarded unsplit.
            return WitRealBatchDelete(ids);
        }
        #endregion

        #region api/FM/PanelBelongRole/Get - 获取单个实体
        /// <summary>
        /// 获取单个实体
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns></returns>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_FM_PANEL_BELONG_ROLE> Get([FromBody] KeywordFilter filter)
        {
            // Returns one row selected by a KeywordFilter of the same kind that Entities accepts.
            return WitEntity(null, filter);
        }
        #endregion
    }
}
