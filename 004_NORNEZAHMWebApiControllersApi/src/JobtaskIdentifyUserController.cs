/*
 * Serves HTTP endpoints under api/HM/JobtaskIdentifyUser for T_HM_JOBTASK_IDENTIFY_USER. Each
 * action forwards its bound input to one inherited Wit* method of AuthorizeApiController, which is
 * typed to this entity. Querying, saving and deleting all happen in the base class. The controller
 * keeps no fields, and its actions have no required order.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    /// <summary>
    /// 作业活动辨识参与人员表API
    /// </summary>
    [Route("api/HM/JobtaskIdentifyUser")]
    public class JobtaskIdentifyUserController : AuthorizeApiController<T_HM_JOBTASK_IDENTIFY_USER>
    {
        #region 重载方法
        /// <summary>
        /// 查询实体列表信息，动态条件、动态排序。
        /// </summary>
        [HttpPost("Entities")]
        public JsonActionResult<IEnumerable<T_HM_JOBTASK_IDENTIFY_USER>> Entities([FromBody] KeywordFilter filter)
        {
            // Forwards the filter unchanged, with null as the first argument; the base method
            // returns the list.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 带排序查询实体列表信息，动态条件、不分页、带排序。
        /// </summary>
        [HttpPost("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_JOBTASK_IDENTIFY_USER>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Same inputs as Entities, routed to WitOrderEntities.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 分页查询实体，动态条件、带排序。
        /// </summary>
        [HttpPost("Paged")]
        public PagedActionResult<T_HM_JOBTASK_IDENTIFY_USER> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paging data sits inside KeywordPageFilter, and nothing here checks or defaults it.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 分页查询实体，动态条件、带排序。
        /// </summary>
        [HttpPost("OrderPaged")]
        public PagedActionResult<T_HM_JOBTASK_IDENTIFY_USER> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Identical to Paged apart from the call to WitOrderPaged.
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 根据Id删除实体，物理删除。
        /// </summary>
        [HttpGet("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The id binds from the query string on this GET; if it is omitted, null is passed on.
            return WitRealDelete(id);
        }


        /// <summary>
        /// 单条插入或者更新-更新。
        /// </summary>
        [HttpPost("Update")]
        public JsonActionResult<bool> Update([FromBody] T_HM_JOBTASK_IDENTIFY_USER entity)
        {
            // The JSON body is forwarded as is, and insert-or-update is settled in WitUpdate.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量插入或者更新。
        /// </summary>
        [HttpPost("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_JOBTASK_IDENTIFY_USER> entity)
        {
            // The ?. operator turns a null body into a null argument instead of throwing here.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 根据Id批量删除实体，物理删除。
        /// </summary>
        [HttpGet("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The whole ids value goes to WitRealBatchDelete, which parses it.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 获取单条记录。
        /// </summary>
        [HttpPost("Get")]
        public JsonActionResult<T_HM_JOBTASK_IDENTIFY_USER> Get([FromBody] KeywordFilter filter)
        {
            // Selects one record from a POSTed KeywordFilter, passing null as the first argument
            // to WitEntity.
            return WitEntity(null, filter);
        }
        #endregion
    }
}
