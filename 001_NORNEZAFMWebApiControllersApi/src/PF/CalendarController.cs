/*
 * Serves api/FM/Calendar for T_FM_CALENDAR records, passing list, paging, get, update and delete
 * requests to inherited AuthorizeApiController helpers. FullUpdate saves a calendar together with
 * its calendar classes in two steps. First it detaches Nav_CalendarClass and updates the calendar
 * alone through UpdateEntity. Then it stamps each class with the calendar's ID and saves the
 * classes with BantchSaveEntity. Both steps run inside one SafeExecute lambda, and the action
 * returns true once they finish.
 */
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;

namespace NORNEZA.FM.WebApi.Controllers.Api.PF
{
    /// <summary>
    /// 控制器类
    /// </summary>
    [Route("api/FM/Calendar")]
    public class CalendarController : AuthorizeApiController<T_FM_CALENDAR>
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
        public JsonActionResult<IEnumerable<T_FM_CALENDAR>> Entities([FromBody] KeywordFilter filter)
        {
            // The route resolves to POST api/FM/Calendar/Entities. Like the other list actions, it
            // passes null as the first helper argument.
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
        public JsonActionResult<IEnumerable<T_FM_CALENDAR>> OrderEntities([FromBody] KeywordFilter filter)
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
        public PagedActionResult<T_FM_CALENDAR> Paged([FromBody] KeywordPageFilter pageFilter)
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
        public PagedActionResult<T_FM_CALENDAR> OrderPaged([FromBody] KeywordPageFilter pageFilter)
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
            // These are GET actions, so id here and the comma-separated ids in BatchDelete come
            // from the query string. Both go to the WitReal helpers.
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
        public JsonActionResult<bool> Update([FromBody] T_FM_CALENDAR entity)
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
        public JsonActionResult<T_FM_CALENDAR> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }
        #endregion

        #region 全量更新
        /// <summary>
        /// 全量更新
        /// </summary>
        /// <param name="entity">日历实体</param>
        /// <returns></returns>
        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_FM_CALENDAR entity)
        {
            return SafeExecute(() => {

                // The variable is named panelInfos but holds the calendar's Nav_CalendarClass
                // list. It is detached before UpdateEntity so the update receives the calendar
                // without its classes.
                var panelInfos = entity.Nav_CalendarClass;
                entity.Nav_CalendarClass = null;
                UpdateEntity(entity);
                // A null list skips the child save entirely, whereas an empty list still calls
                // BantchSaveEntity with nothing in it.
                if (panelInfos != null)
                {
                    panelInfos.ForEach(t => {
                        // CALENDAR_ID is overwritten with entity.ID, read after UpdateEntity, so
                        // every saved class points at this calendar whatever the client sent.
                        // Classes absent from the request are neither saved nor removed here.
                        t.CALENDAR_ID = entity.ID;
                    });
                    BantchSaveEntity(panelInfos);
                }
                return true;
            });
        }
        #endregion

        #endregion
    }
}
