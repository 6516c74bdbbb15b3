using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.OG;
using NORNEZA.Utility;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    /// <summary>
    /// 关联人员身份接口
    /// <para>
    /// 示例:url/api/OG/RelatedUserType
    /// </para>
    /// </summary>
    [Route("api/OG/RelatedUserType")]
    public class RelatedUserTypeController : AuthorizeApiController<T_OG_RELATED_USER_TYPE>
    {
        /// <summary>
        /// 获取关联人员身份集合(一般用于查询所有)
        /// <para>
        /// 示例:url/api/OG/RelatedUserType/Entities
        /// </para>
        /// </summary>
        /// <param name="filter">关联人员身份集合查询过滤器</param>
        /// <returns>关联人员身份集合</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_OG_RELATED_USER_TYPE>> Entities([FromBody] KeywordFilter filter)
        {
            // The filter binds from the POST body. A missing body can become null and is forwarded
            // without checking.
            return WitEntities(filter: filter);
        }

        /// <summary>
        /// 获取关联人员身份排序后的集合(一般用于查询所有)
        /// <para>
        /// 示例:url/api/OG/RelatedUserType/OrderEntities
        /// </para>
        /// </summary>
        /// <param name="filter">关联人员身份请求排序模型</param>
        /// <returns>关联人员身份排序后集合</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_OG_RELATED_USER_TYPE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // The input type is the same as Entities, and only the base call differs, so ordering
            // data must travel inside the filter.
            return WitOrderEntities(filter: filter);
        }

        /// <summary>
        /// 获取关联人员身份分页数据集
        /// <para>
        /// 示例:url/api/OG/RelatedUserType/Paged
        /// </para>
        /// </summary>
        /// <param name="pageFilter">关联人员身份请求分页过滤器</param>
        /// <returns>关联人员身份分页数据集</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_OG_RELATED_USER_TYPE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The page filter is read from the body and forwarded without local validation.
            return WitPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// 获取关联人员身份排序后的分页数据集
        /// <para>
        /// 示例:url/api/OG/RelatedUserType/OrderPaged
        /// </para>
        /// </summary>
        /// <param name="pageFilter">关联人员身份请求排序分页模型</param>
        /// <returns>关联人员身份排序后的分页数据集</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_OG_RELATED_USER_TYPE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // This has the same payload type as Paged. Clients choose ordered paging by route
            // alone.
            return WitOrderPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// 根据主键删除关联人员身份对象
        /// <para>
        /// 示例:url/api/OG/RelatedUserType/Delete
        /// </para>
        /// </summary>
        /// <param name="id">待删除关联人员身份主键Json对象</param>
        /// <returns>true no false</returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // This is an HTTP GET action, so the id comes from the query string and is null when
            // omitted.
            return WitRealDelete(id);
        }        

        /// <summary>
        /// 更新关联人员身份对象
        /// <para>
        /// 示例:url/api/OG/RelatedUserType/Update
        /// </para>
        /// </summary>
        /// <param name="entity">待更新关联人员身份Json对象</param>
        /// <returns>true no false</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_OG_RELATED_USER_TYPE entity)
        {
            // The entity is bound whole from the body. Any unset fields reach the base method at
            // their defaults.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新关联人员身份对象
        /// <para>
        /// 示例:url/api/OG/RelatedUserType/BatchUpdate
        /// </para>
        /// </summary>
        /// <param name="entity">待更新关联人员身份Json对象</param>
        /// <returns>true no false</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_OG_RELATED_USER_TYPE> entity)
        {
            // A missing body gives null through entity?.Data, so the base method must accept a
            // null collection.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 根据主键集合批量删除关联人员身份对象集合
        /// <para>
        /// 示例:url/api/OG/RelatedUserType/BatchDelete
        /// </para>
        /// </summary>
        /// <param name="ids">待删除关联人员身份主键Json对象</param>
        /// <returns>true no false</returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // All keys are packed into a single query-string value and split by the base method.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 根据过滤条件获取关联人员身份单一对象(所有关联对象的数据都会加载)
        /// <para>
        /// 示例:url/api/OG/RelatedUserType/Get
        /// </para>
        /// </summary>
        /// <param name="filter">关联人员身份过滤器</param>
        /// <returns>关联人员身份对象</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_OG_RELATED_USER_TYPE> Get([FromBody] KeywordFilter filter)
        {
            // This takes the same filter type as Entities but returns one object.
            return WitEntity(filter: filter);
        }
    }
}
