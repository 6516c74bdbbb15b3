/*
 * Routes HTTP calls for T_SC_MT_PLAN_SET to helpers inherited from AuthorizeApiController, so each
 * action is a single forwarding call with no logic of its own. The class route joins each action
 * route, so OrderPaged answers POST api/SC/MtPlanSet/OrderPaged. Reads and saves bind JSON bodies,
 * while Delete and BatchDelete are GETs reading query-string values. The non-tree base means there
 * is no TreeData action.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.Utility;
using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using System.Collections.Generic;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    /// <summary>
    /// 定时会议方案设置表控制器
    /// </summary>
    [Route("api/SC/MtPlanSet")]
    public class MtPlanSetController : AuthorizeApiController<T_SC_MT_PLAN_SET>
    {
        /// <summary>
        /// 获取定时会议方案设置表列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_SC_MT_PLAN_SET>> Entities([FromBody] KeywordFilter filter)
        {
            // Null is the first argument; the body filter is the only request input forwarded.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 获取定时会议方案设置表排序列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_SC_MT_PLAN_SET>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Same arguments as Entities, handed to WitOrderEntities.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 获取定时会议方案设置表分页数
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>   
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_SC_MT_PLAN_SET> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Returns a PagedActionResult; the KeywordPageFilter body is passed through unchanged
            // with a null first argument.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 获定时会议方案设置表排序分页数
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>  
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_SC_MT_PLAN_SET> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Same arguments as Paged, handed to WitOrderPaged.
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 删除定时会议方案设置表
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Without an {id} route segment, id is read from the query, e.g. GET
            // api/SC/MtPlanSet/Delete?id=abc.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新定时会议方案设置表(已有记录Id时更新，没有时新增)
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_SC_MT_PLAN_SET entity)
        {
            // The entity is forwarded whole; the helper chooses between update and insert.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新定时会议方案设置表(已有记录Id时更新，没有时新增)
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_SC_MT_PLAN_SET> entity)
        {
            // A missing body gives null via ?. instead of throwing here; otherwise only Data is
            // forwarded.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除定时会议方案设置表(只删除最顶层级)
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // ids is forwarded as one unparsed query-string value.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 获取定时会议方案设置表单条记录(记录不存在时，返回一个未保存的实体)
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_SC_MT_PLAN_SET> Get([FromBody] KeywordFilter filter)
        {
            // Same inputs as Entities, but the result is a single T_SC_MT_PLAN_SET.
            return WitEntity(null, filter);
        }
    }
}
