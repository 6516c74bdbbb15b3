using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.SC.PT;
using NORNEZA.Utility;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    /// <summary>
    /// 时间配置接口
    /// <para>
    /// 示例:url/api/PT/TimeSet
    /// </para>
    /// </summary>
    [Route("api/PT/TimeSet")]
    public class TimeSetController : AuthorizeApiController<T_PT_TIME_SET>
    {
        /// <summary>
        /// 获取时间配置集合(一般用于查询所有)
        /// <para>
        /// 示例:url/api/PT/TimeSet/Entities
        /// </para>
        /// </summary>
        /// <param name="filter">时间配置集合查询过滤器</param>
        /// <returns>时间配置集合</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_PT_TIME_SET>> Entities([FromBody] KeywordFilter filter)
        {
            // The route prefix here is api/PT, not api/PF like the folder name, so clients must
            // call the PT path. The filter comes from the body and may be null.
            return WitEntities(filter: filter);
        }

        /// <summary>
        /// 获取时间配置排序后的集合(一般用于查询所有)
        /// <para>
        /// 示例:url/api/PT/TimeSet/OrderEntities
        /// </para>
        /// </summary>
        /// <param name="filter">时间配置请求排序模型</param>
        /// <returns>时间配置排序后集合</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_PT_TIME_SET>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // This takes the same filter type as Entities, and only the base call makes the result
            // ordered.
            return WitOrderEntities(filter: filter);
        }

        /// <summary>
        /// 获取时间配置分页数据集
        /// <para>
        /// 示例:url/api/PT/TimeSet/Paged
        /// </para>
        /// </summary>
        /// <param name="pageFilter">时间配置请求分页过滤器</param>
        /// <returns>时间配置分页数据集</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_PT_TIME_SET> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paging input from the body is forwarded without local range checks.
            return WitPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// 获取时间配置排序后的分页数据集
        /// <para>
        /// 示例:url/api/PT/TimeSet/OrderPaged
        /// </para>
        /// </summary>
        /// <param name="pageFilter">时间配置请求排序分页模型</param>
        /// <returns>时间配置排序后的分页数据集</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_PT_TIME_SET> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // The payload shape matches Paged, so the route alone selects ordering.
            return WitOrderPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// 根据主键删除时间配置对象
        /// <para>
        /// 示例:url/api/PT/TimeSet/Delete
        /// </para>
        /// </summary>
        /// <param name="id">待删除时间配置主键Json对象</param>
        /// <returns>true no false</returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // As an HTTP GET action, this reads id from the query string, where it can be null.
            return WitRealDelete(id);
        }        

        /// <summary>
        /// 更新时间配置对象
        /// <para>
        /// 示例:url/api/PT/TimeSet/Update
        /// </para>
        /// </summary>
        /// <param name="entity">待更新时间配置Json对象</param>
        /// <returns>true no false</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_PT_TIME_SET entity)
        {
            // The body binds to the full entity, and omitted fields stay at their defaults.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新时间配置对象
        /// <para>
        /// 示例:url/api/PT/TimeSet/BatchUpdate
        /// </para>
        /// </summary>
        /// <param name="entity">待更新时间配置Json对象</param>
        /// <returns>true no false</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_PT_TIME_SET> entity)
        {
            // entity?.Data passes null onward when the body is missing instead of throwing here.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 根据主键集合批量删除时间配置对象集合
        /// <para>
        /// 示例:url/api/PT/TimeSet/BatchDelete
        /// </para>
        /// </summary>
        /// <param name="ids">待删除时间配置主键Json对象</param>
        /// <returns>true no false</returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The keys share one query-string value, and the base method splits them.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 根据过滤条件获取时间配置单一对象(所有关联对象的数据都会加载)
        /// <para>
        /// 示例:url/api/PT/TimeSet/Get
        /// </para>
        /// </summary>
        /// <param name="filter">时间配置过滤器</param>
        /// <returns>时间配置对象</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_PT_TIME_SET> Get([FromBody] KeywordFilter filter)
        {
            // This uses the same filter as Entities but returns a single object.
            return WitEntity(filter: filter);
        }
    }
}
