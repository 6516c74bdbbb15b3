/*
 * Serves the holiday table under api/FM/Holiday. Most actions pass the request straight to a
 * helper inherited from AuthorizeApiController. Two actions do their own work. FullDelete removes
 * a holiday along with the detail rows whose HOLIDAY_ID matches it, and FullUpdate saves a holiday
 * together with its Nav_HolidayDetails list. Both queue their writes through the NoCommit helpers
 * inside one UnifiedCommit call, so header and detail writes are issued together.
 */
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;

namespace NORNEZA.FM.WebApi.Controllers.Api.BR
{
    /// <summary>
    /// 节假日表
    /// </summary>
    [Route("api/FM/Holiday")]
    public class HolidayController : AuthorizeApiController<T_FM_HOLIDAY>
    {
     	#region api/FM/Holiday/Entities - 实体列表
        /// <summary>
        /// 实体列表
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns></returns>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_HOLIDAY>> Entities([FromBody] KeywordFilter filter)
        {
            // The posted filter is handed on unchanged, with null as the helper's first argument,
            // so this controller adds no condition of its own.
            return WitEntities(null, filter);
        }
        #endregion

        #region api/FM/Holiday/OrderEntities - 实体列表（排序）
        /// <summary>
        /// 实体列表
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns></returns>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_HOLIDAY>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }
        #endregion

        #region api/FM/Holiday/Paged - 实体列表（翻页）
        /// <summary>
        /// 实体列表（翻页）
        /// </summary>
        /// <param name="pageFilter">过滤器</param>
        /// <returns></returns>
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_FM_HOLIDAY> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // KeywordPageFilter carries the paging together with the keyword, and the answer is a
            // PagedActionResult rather than a plain list.
            return WitPaged(null, pageFilter);
        }
        #endregion

        #region api/FM/Holiday/OrderPaged - 实体列表（翻页，排序）
        /// <summary>
        /// 实体列表（翻页，排序）
        /// </summary>
        /// <param name="pageFilter">过滤器</param>
        /// <returns></returns>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_FM_HOLIDAY> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }
        #endregion
        
        #region api/FM/Holiday/Delete - 刪除数据
        /// <summary>
        /// 物理删除数据
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns></returns>
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Only the holiday id is passed here. FullDelete is the action that removes the
            // matching detail rows explicitly.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 刪除数据
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns></returns>
        [HttpGet, Route("FullDelete")]
        public JsonActionResult<bool> FullDelete(string id)
        {
            return SafeExecute(() =>
            {
                UnifiedCommit(() =>
                {
                    // id must be Guid text, because new Guid throws on any other format and on
                    // null. The details are queued before the holiday row they point to.
                    DeleteEntityNoCommit<T_FM_HOLIDAY_DETAIL>(i => i.HOLIDAY_ID == new Guid(id));
                    // Both deletes stay uncommitted until UnifiedCommit finishes this lambda.
                    DeleteEntityNoCommit<T_FM_HOLIDAY>(id);
                });
                // true is returned only after UnifiedCommit has returned. A holiday with no
                // details still passes through the detail delete, which then matches nothing.
                return true;
            });
        }
        #endregion

        #region api/FM/Holiday/Update - 新增保存
        /// <summary>
        /// 新增保存
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_HOLIDAY entity)
        {
            // WitUpdate receives the entity exactly as posted. FullUpdate is the action that
            // assigns and batch-saves the details itself.
            return WitUpdate(entity);
        }
        #endregion

        #region api/FM/Holiday/BatchDelete - 批量刪除数据
        /// <summary>
        /// 批量物理删除数据
        /// </summary>
        /// <param name="ids">ID集(用英文逗号分开)</param>
        /// <returns></returns>
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // ids is one string of IDs joined by English commas, passed to the helper unsplit.
            return WitRealBatchDelete(ids);
        }
        #endregion

        #region api/FM/Holiday/Get - 获取单个实体
        /// <summary>
        /// 获取单个实体
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns></returns>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_FM_HOLIDAY> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }
        #endregion


        /// <summary>
        /// 完整提交节假日及明细信息
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        [HttpPost, Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_FM_HOLIDAY entity)
        {
            return SafeExecute(() =>
            {
                // The client's detail list is kept aside and then cleared on the entity. As a
                // result, UpdateEntityNoCommit receives the holiday alone, and the details are
                // written only by the batch save below.
                var files = entity.Nav_HolidayDetails;
                entity.Nav_HolidayDetails = null;
                UnifiedCommit(() =>
                {
                    UpdateEntityNoCommit(entity);
                    // A null list skips the detail save entirely. An empty list passes this check,
                    // assigns nothing, and hands an empty batch on.
                    if (files != null)
                    {
                        // Every posted detail is pointed at this holiday, overwriting any
                        // HOLIDAY_ID the client sent. For example, a detail posted with another
                        // holiday's ID ends up under entity.ID, which is read after
                        // UpdateEntityNoCommit.
                        files.ForEach(i => i.HOLIDAY_ID = entity.ID);
                        // The holiday and detail saves share one commit, so a failed batch saves
                        // neither.
                        BantchSaveEntityNoCommit(files);
                    }
                });
                // Details stored earlier but missing from the posted list are not removed by this
                // action.
                return true;
            });
        }
    }
}
