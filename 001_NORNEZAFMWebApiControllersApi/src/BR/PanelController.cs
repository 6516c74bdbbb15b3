/*
 * Exposes HTTP endpoints under api/FM/Panel for T_FM_PANEL records. Most actions pass the request
 * body or query value straight to inherited AuthorizeApiController helpers such as WitEntities,
 * WitPaged, WitRealDelete and WitUpdate. The controller holds no state of its own, so each call
 * stands alone. FullUpdate is the one action with its own logic: it writes the panel first, then
 * its Nav_PanelInfo children, linking each child to the panel through PANEL_ID.
 */
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;

namespace NORNEZA.FM.WebApi.Controllers.Api.BR
{
    /// <summary>
    /// 控制器类
    /// </summary>
    [Route("api/FM/Panel")]
    public class PanelController : AuthorizeApiController<T_FM_PANEL>
    {
        #region 列表查询接口=================================================
        #region 根据过滤条件,返回实体集
        /// <summary>
        /// 根据过滤条件,返回实体集
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_PANEL>> Entities([FromBody] KeywordFilter filter)
        {
            // The controller route and this route combine, so a POST to api/FM/Panel/Entities
            // lands here. The filter comes from the JSON body and is passed on with a null first
            // argument, as in the other list and get actions.
            return WitEntities(null, filter);
        }
        #endregion

        #region 按指定排序，返回实体集
        /// <summary>
        /// 按指定排序，返回实体集
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_PANEL>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }
        #endregion

        #region 按查询条件,返回实体分页集
        /// <summary>
        /// 按查询条件,返回实体分页集
        /// </summary>
        /// <param name="pageFilter">查询条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FM_PANEL> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }
        #endregion

        #region 按查询条件,返回实体分页集
        /// <summary>
        /// 按查询条件,返回实体分页集
        /// </summary>
        /// <param name="pageFilter">查询条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FM_PANEL> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }
        #endregion
        #endregion

        #region 删除========================================================
        #region 根据ID删除实体
        /// <summary>
        /// 根据ID删除实体
        /// </summary>
        /// <param name="id">实体ID</param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The id comes from the query string because the action is a GET with no body binding,
            // for example api/FM/Panel/Delete?id=.... This controller uses WitRealDelete here and
            // WitRealBatchDelete in BatchDelete.
            return WitRealDelete(id);
        }
        #endregion
        #endregion

        #region 更新========================================================
        #region 更新实体
        /// <summary>
        /// 更新实体
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_PANEL entity)
        {
            return WitUpdate(entity);
        }
        #endregion
        #endregion

        #region 批量删除 根据ids 多个以逗号隔开
        #region 批量删除 根据ids 多个以逗号隔开
        /// <summary>
        /// 批量删除 根据ids 多个以逗号隔开
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // ids is one comma-separated query value, such as "a,b", and is handed unchanged to
            // WitRealBatchDelete.
            return WitRealBatchDelete(ids);
        }
        #endregion
        #endregion
        #region 实体对象管理

        #region 获取实体对象
        /// <summary>
        /// 获取实体对象
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FM_PANEL> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }
        #endregion
        #region 全量更新
        /// <summary>
        /// 全量更新
        /// </summary>
        /// <param name="entity">面板实体</param>
        /// <returns></returns>
        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_FM_PANEL entity)
        {
            return SafeExecute(() => {

                // The children are taken off the entity before UpdateEntity, so that call receives
                // the panel alone. The children are then written separately by BantchSaveEntity.
                var panelInfos = entity.Nav_PanelInfo;
                entity.Nav_PanelInfo = null;
                UpdateEntity(entity);
                if (panelInfos != null)
                {
                    // PANEL_ID is set from entity.ID after the panel update, so every saved child
                    // points at this panel whatever PANEL_ID the client sent. An empty list still
                    // reaches BantchSaveEntity. Only children present in the request are saved,
                    // and nothing here removes other children.
                    panelInfos.ForEach(i => i.PANEL_ID = entity.ID);
                    BantchSaveEntity(panelInfos);
                }
                return true;
            });
        }
        #endregion

        #endregion
    }
}
