/*
 * Publishes HTTP endpoints for T_SC_MT_PLAN_SET_DEPARTMENT, each one forwarding its input to a
 * helper inherited from AuthorizeApiController without adding logic. The class route joins each
 * action route, so BatchUpdate answers POST api/SC/MtPlanSetDepartment/BatchUpdate. List, page,
 * get and save actions bind JSON bodies, while the two delete actions are GET requests that read
 * the query string. It derives from the non-tree base, so there is no tree endpoint.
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
    /// 定时会议方案设置场所表控制器
    /// </summary>
    [Route("api/SC/MtPlanSetDepartment")]
    public class MtPlanSetDepartmentController : AuthorizeApiController<T_SC_MT_PLAN_SET_DEPARTMENT>
    {
        /// <summary>
        /// 获取定时会议方案设置场所表列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_SC_MT_PLAN_SET_DEPARTMENT>> Entities([FromBody] KeywordFilter filter)
        {
            // The first argument is null, leaving the body filter as the only request input
            // forwarded.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 获取定时会议方案设置场所表排序列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_SC_MT_PLAN_SET_DEPARTMENT>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Same inputs as Entities, passed to WitOrderEntities instead.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 获取定时会议方案设置场所表分页数
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>   
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_SC_MT_PLAN_SET_DEPARTMENT> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Forwards the KeywordPageFilter body unchanged with a null first argument, returning
            // a PagedActionResult.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 获定时会议方案设置场所表排序分页数
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>  
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_SC_MT_PLAN_SET_DEPARTMENT> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Same inputs as Paged, passed to WitOrderPaged.
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 删除定时会议方案设置场所表
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // id binds from the query string because the route lacks an {id} segment, e.g. GET
            // api/SC/MtPlanSetDepartment/Delete?id=abc.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新定时会议方案设置场所表(已有记录Id时更新，没有时新增)
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_SC_MT_PLAN_SET_DEPARTMENT entity)
        {
            // The update-or-insert decision belongs to the inherited helper; this action only
            // forwards the entity.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新定时会议方案设置场所表(已有记录Id时更新，没有时新增)
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_SC_MT_PLAN_SET_DEPARTMENT> entity)
        {
            // ?. makes a null body become a null argument rather than an exception here; otherwise
            // only Data is passed on.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除定时会议方案设置场所表(只删除最顶层级)
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The ids query value reaches the helper as a single string, with no parsing here.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 获取定时会议方案设置场所表单条记录(记录不存在时，返回一个未保存的实体)
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_SC_MT_PLAN_SET_DEPARTMENT> Get([FromBody] KeywordFilter filter)
        {
            // Same inputs as Entities, returning a single T_SC_MT_PLAN_SET_DEPARTMENT.
            return WitEntity(null, filter);
        }
    }
}
