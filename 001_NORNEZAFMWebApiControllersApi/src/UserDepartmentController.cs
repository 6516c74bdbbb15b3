/*
 * Publishes HTTP actions over T_FM_USER_DEPARTMENT records, each a one-line pass-through to a
 * helper inherited from AuthorizeApiController. Read actions take a keyword or paging filter from
 * the POST body, the two update actions take one entity or a BatchUpdateModel, and the two deletes
 * take string keys on GET requests. The class holds no fields, so each request stands alone.
 */
using System.Collections.Generic;
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Utility;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.FM.WebApi.Controllers.Api
{
    /// <summary>
    /// Prefix for every action, so the batch update path becomes api/FM/UserDepartment/BatchUpdate.
    /// </summary>
    [Route("api/FM/UserDepartment")]
    public class UserDepartmentController : AuthorizeApiController<T_FM_USER_DEPARTMENT>
    {
        /// <summary>
        /// 根据条件查询列表
        /// </summary>
        /// <param name="filter">关键字过滤器</param>
        /// <returns>列表</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_USER_DEPARTMENT>> Entities([FromBody] KeywordFilter filter)
        {
            // Null is the first argument; the filter is forwarded as received.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 按排序条件查询列表
        /// </summary>
        /// <param name="filter">关键字过滤器</param>
        /// <returns>列表</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_USER_DEPARTMENT>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Takes the same input as Entities but calls the ordered-list helper.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 根据条件分页查询
        /// </summary>
        /// <param name="pageFilter">分页查询过滤器</param>
        /// <returns>分页数据</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FM_USER_DEPARTMENT> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Sends the paging filter to the paging helper unchanged.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 按排序条件分页查询
        /// </summary>
        /// <param name="pageFilter">分页查询过滤器</param>
        /// <returns>分页数据</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FM_USER_DEPARTMENT> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Ordered counterpart of Paged, with a matching PagedActionResult return type.
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 删除实体对象
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // As a simple type on a GET action, id binds from the route or query string, for
            // example Delete?id=d1.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新实体对象
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_USER_DEPARTMENT entity)
        {
            // Hands over the bound T_FM_USER_DEPARTMENT with no validation here.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 更新实体集合
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_FM_USER_DEPARTMENT> entity)
        {
            // entity?.Data guards a missing body: the helper receives null rather than this line
            // throwing.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 删除实体对象
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The ids value is forwarded as one unparsed string.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 按条件获取单笔数据
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns>实体对象</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FM_USER_DEPARTMENT> Get([FromBody] KeywordFilter filter)
        {
            // Returns one matching T_FM_USER_DEPARTMENT, with null passed ahead of the filter.
            return WitEntity(null, filter);
        }
    }
}
