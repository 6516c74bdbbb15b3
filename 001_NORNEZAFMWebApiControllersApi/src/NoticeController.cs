/*
 * Serves T_FM_NOTICE records under api/FM/Notice through thin actions. Each action forwards what
 * the model binder produced to a single helper from AuthorizeApiController<T_FM_NOTICE>. Queries
 * arrive as POST bodies, and deletions arrive as GET query parameters. The controller adds no
 * logic or state of its own, so any behavior change belongs in those helpers.
 */
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.FM.WebApi.Controllers.Api
{
    /// <summary>
    /// 通知Controller
    /// </summary>
    [Route("api/FM/Notice")]
    public class NoticeController : AuthorizeApiController<T_FM_NOTICE>
    {
        #region Get
        /// <summary>
        /// 多个
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_NOTICE>> Entities([FromBody] KeywordFilter filter)
        {
            // Maps to POST api/FM/Notice/Entities. It passes null as the first helper argument and
            // the body filter as the second.
            return WitEntities(null, filter);
        }
        /// <summary>
        /// 多个带排序
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_NOTICE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Identical to Entities except that it calls WitOrderEntities.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 分页
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FM_NOTICE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The page filter comes from the body, and WitPaged's answer is returned in a
            // PagedActionResult.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 分页带排序
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FM_NOTICE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Combines the paged input of Paged with the ordering helper WitOrderPaged.
            return WitOrderPaged(null, pageFilter);
        }
        #endregion
        #region Edit
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The id is bound from the query string because this is a GET. If the id is absent,
            // null reaches WitRealDelete.
            return WitRealDelete(id);
        }
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_NOTICE entity)
        {
            // The notice comes from the JSON body and goes to WitUpdate exactly as it was bound.
            return WitUpdate(entity);
        }
        /// <summary>
        /// 批量保存(增/改)
        /// </summary>
        /// <param name="entity">要更新的数据</param>
        /// <returns>成功或失败</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_FM_NOTICE> entity)
        {
            // If the body is missing, entity?.Data evaluates to null rather than throwing. Only
            // Data is used from the BatchUpdateModel.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        /// <param name="ids">多个ID 以 , 分隔</param>
        /// <returns>成功或失败</returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // Receives one query value such as ids=a,b and forwards it unsplit.
            return WitRealBatchDelete(ids);
        }

        #endregion
        /// <summary>
        /// 单个查询
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FM_NOTICE> Get([FromBody] KeywordFilter filter)
        {
            // Uses the same filter shape as Entities, but WitEntity returns a single T_FM_NOTICE.
            return WitEntity(null, filter);
        }
    }
}
