/*
 * Serves the holiday detail table under api/FM/HolidayDetail as a thin layer over
 * AuthorizeApiController. Each action is a single call to an inherited helper, with the request
 * body or query value passed on unchanged. The read actions take a KeywordFilter or
 * KeywordPageFilter and pass null as the helper's first argument, so no condition comes from this
 * controller. HolidayController's FullUpdate and FullDelete are the paths that write details
 * together with their holiday.
 */
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;

namespace NORNEZA.FM.WebApi.Controllers.Api.BR
{
    /// <summary>
    /// 节假日明细表
    /// </summary>
    [Route("api/FM/HolidayDetail")]
    public class HolidayDetailController : AuthorizeApiController<T_FM_HOLIDAY_DETAIL>
    {
     	#region api/FM/HolidayDetail/Entities - 实体列表
        /// <summary>
        /// 实体列表
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns></returns>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_HOLIDAY_DETAIL>> Entities([FromBody] KeywordFilter filter)
        {
            // The posted filter reaches WitEntities as it is, and the null first argument leaves
            // the query without any condition added here.
            return WitEntities(null, filter);
        }
        #endregion

        #region api/FM/HolidayDetail/OrderEntities - 实体列表（排序）
        /// <summary>
        /// 实体列表
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns></returns>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_HOLIDAY_DETAIL>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Same input as Entities; only the inherited helper that receives it differs.
            return WitOrderEntities(null, filter);
        }
        #endregion

        #region api/FM/HolidayDetail/Paged - 实体列表（翻页）
        /// <summary>
        /// 实体列表（翻页）
        /// </summary>
        /// <param name="pageFilter">过滤器</param>
        /// <returns></returns>
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_FM_HOLIDAY_DETAIL> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The paging values travel inside KeywordPageFilter, and the total comes back with the
            // page in a PagedActionResult.
            return WitPaged(null, pageFilter);
        }
        #endregion

        #region api/FM/HolidayDetail/OrderPaged - 实体列表（翻页，排序）
        /// <summary>
        /// 实体列表（翻页，排序）
        /// </summary>
        /// <param name="pageFilter">过滤器</param>
        /// <returns></returns>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_FM_HOLIDAY_DETAIL> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }
        #endregion
        
        #region api/FM/HolidayDetail/Delete - 刪除数据
        /// <summary>
        /// 物理删除数据
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns></returns>
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // id comes from the query string of a GET request. Only this detail's id is passed,
            // and its parent holiday is not referenced here.
            return WitRealDelete(id);
        }
        #endregion

        #region api/FM/HolidayDetail/Update - 新增保存
        /// <summary>
        /// 新增保存
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_HOLIDAY_DETAIL entity)
        {
            // A detail posted here keeps whatever HOLIDAY_ID it carries, since this action sets
            // nothing on it. HolidayController.FullUpdate, by contrast, assigns HOLIDAY_ID from
            // the holiday.
            return WitUpdate(entity);
        }
        #endregion

        #region api/FM/HolidayDetail/BatchDelete - 批量刪除数据
        /// <summary>
        /// 批量物理删除数据
        /// </summary>
        /// <param name="ids">ID集(用英文逗号分开)</param>
        /// <returns></returns>
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // ids is one string such as "a,b" naming two rows, handed to the helper unsplit.
            return WitRealBatchDelete(ids);
        }
        #endregion

        #region api/FM/HolidayDetail/Get - 获取单个实体
        /// <summary>
        /// 获取单个实体
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns></returns>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_FM_HOLIDAY_DETAIL> Get([FromBody] KeywordFilter filter)
        {
            // Returns a single detail, chosen by the same kind of KeywordFilter that Entities
            // takes.
            return WitEntity(null, filter);
        }
        #endregion
    }
}
