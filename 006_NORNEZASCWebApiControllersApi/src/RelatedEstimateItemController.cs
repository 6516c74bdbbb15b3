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
    /// 关联考核项接口
    /// <para>
    /// 示例:url/api/OG/RelatedEstimateItem
    /// </para>
    /// </summary>
    [Route("api/OG/RelatedEstimateItem")]
    public class RelatedEstimateItemController : AuthorizeApiController<T_OG_RELATED_ESTIMATE_ITEM>
    {
        /// <summary>
        /// 获取关联考核项集合(一般用于查询所有)
        /// <para>
        /// 示例:url/api/OG/RelatedEstimateItem/Entities
        /// </para>
        /// </summary>
        /// <param name="filter">关联考核项集合查询过滤器</param>
        /// <returns>关联考核项集合</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_OG_RELATED_ESTIMATE_ITEM>> Entities([FromBody] KeywordFilter filter)
        {
            // The filter is read from the POST body. An absent body can bind to null and is
            // forwarded without a check.
            return WitEntities(filter: filter);
        }

        /// <summary>
        /// 获取关联考核项排序后的集合(一般用于查询所有)
        /// <para>
        /// 示例:url/api/OG/RelatedEstimateItem/OrderEntities
        /// </para>
        /// </summary>
        /// <param name="filter">关联考核项请求排序模型</param>
        /// <returns>关联考核项排序后集合</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_OG_RELATED_ESTIMATE_ITEM>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // The parameter type matches Entities exactly. Only the base method chosen makes this
            // route ordered.
            return WitOrderEntities(filter: filter);
        }

        /// <summary>
        /// 获取关联考核项分页数据集
        /// <para>
        /// 示例:url/api/OG/RelatedEstimateItem/Paged
        /// </para>
        /// </summary>
        /// <param name="pageFilter">关联考核项请求分页过滤器</param>
        /// <returns>关联考核项分页数据集</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_OG_RELATED_ESTIMATE_ITEM> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The KeywordPageFilter comes from the request body, and this action does not validate
            // page values before forwarding them.
            return WitPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// 获取关联考核项排序后的分页数据集
        /// <para>
        /// 示例:url/api/OG/RelatedEstimateItem/OrderPaged
        /// </para>
        /// </summary>
        /// <param name="pageFilter">关联考核项请求排序分页模型</param>
        /// <returns>关联考核项排序后的分页数据集</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_OG_RELATED_ESTIMATE_ITEM> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // The request shape is identical to Paged, and the route alone selects ordered paging.
            return WitOrderPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// 根据主键删除关联考核项对象
        /// <para>
        /// 示例:url/api/OG/RelatedEstimateItem/Delete
        /// </para>
        /// </summary>
        /// <param name="id">待删除关联考核项主键Json对象</param>
        /// <returns>true no false</returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // This is bound to HTTP GET, so the id comes from the query string and is null when
            // the client omits it.
            return WitRealDelete(id);
        }        

        /// <summary>
        /// 更新关联考核项对象
        /// <para>
        /// 示例:url/api/OG/RelatedEstimateItem/Update
        /// </para>
        /// </summary>
        /// <param name="entity">待更新关联考核项Json对象</param>
        /// <returns>true no false</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_OG_RELATED_ESTIMATE_ITEM entity)
        {
            // The body binds straight to the entity type. Properties left out of the JSON keep
            // their defaults when passed on.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新关联考核项对象
        /// <para>
        /// 示例:url/api/OG/RelatedEstimateItem/BatchUpdate
        /// </para>
        /// </summary>
        /// <param name="entity">待更新关联考核项Json对象</param>
        /// <returns>true no false</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_OG_RELATED_ESTIMATE_ITEM> entity)
        {
            // If the body is missing, entity?.Data yields null rather than throwing, and that null
            // reaches the base method.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 根据主键集合批量删除关联考核项对象集合
        /// <para>
        /// 示例:url/api/OG/RelatedEstimateItem/BatchDelete
        /// </para>
        /// </summary>
        /// <param name="ids">待删除关联考核项主键Json对象</param>
        /// <returns>true no false</returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // Every key is carried in a single query-string value. Separating the keys happens in
            // the base method.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 根据过滤条件获取关联考核项单一对象(所有关联对象的数据都会加载)
        /// <para>
        /// 示例:url/api/OG/RelatedEstimateItem/Get
        /// </para>
        /// </summary>
        /// <param name="filter">关联考核项过滤器</param>
        /// <returns>关联考核项对象</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_OG_RELATED_ESTIMATE_ITEM> Get([FromBody] KeywordFilter filter)
        {
            // This takes the same filter type as Entities but returns a single object instead of a
            // collection.
            return WitEntity(filter: filter);
        }
    }
}
