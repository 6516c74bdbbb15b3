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
    /// 关联资质级别接口
    /// <para>
    /// 示例:url/api/OG/RelatedQualificationLevel
    /// </para>
    /// </summary>
    [Route("api/OG/RelatedQualificationLevel")]
    public class RelatedQualificationLevelController : AuthorizeApiController<T_OG_RELATED_QUALIFICATION_LEVEL>
    {
        /// <summary>
        /// 获取关联资质级别集合(一般用于查询所有)
        /// <para>
        /// 示例:url/api/OG/RelatedQualificationLevel/Entities
        /// </para>
        /// </summary>
        /// <param name="filter">关联资质级别集合查询过滤器</param>
        /// <returns>关联资质级别集合</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_OG_RELATED_QUALIFICATION_LEVEL>> Entities([FromBody] KeywordFilter filter)
        {
            // The KeywordFilter comes from the POST body. A missing body can bind as null and is
            // passed through unchanged.
            return WitEntities(filter: filter);
        }

        /// <summary>
        /// 获取关联资质级别排序后的集合(一般用于查询所有)
        /// <para>
        /// 示例:url/api/OG/RelatedQualificationLevel/OrderEntities
        /// </para>
        /// </summary>
        /// <param name="filter">关联资质级别请求排序模型</param>
        /// <returns>关联资质级别排序后集合</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_OG_RELATED_QUALIFICATION_LEVEL>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // This has the same parameter type as Entities, so any ordering input has to be
            // carried inside the filter.
            return WitOrderEntities(filter: filter);
        }

        /// <summary>
        /// 获取关联资质级别分页数据集
        /// <para>
        /// 示例:url/api/OG/RelatedQualificationLevel/Paged
        /// </para>
        /// </summary>
        /// <param name="pageFilter">关联资质级别请求分页过滤器</param>
        /// <returns>关联资质级别分页数据集</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_OG_RELATED_QUALIFICATION_LEVEL> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paging values come from the body and are not range-checked in this action before the
            // base call.
            return WitPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// 获取关联资质级别排序后的分页数据集
        /// <para>
        /// 示例:url/api/OG/RelatedQualificationLevel/OrderPaged
        /// </para>
        /// </summary>
        /// <param name="pageFilter">关联资质级别请求排序分页模型</param>
        /// <returns>关联资质级别排序后的分页数据集</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_OG_RELATED_QUALIFICATION_LEVEL> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // The body shape matches Paged, so the route is the only thing that selects the
            // ordered variant.
            return WitOrderPaged(pageFilter: pageFilter);
        }

        /// <summary>
        /// 根据主键删除关联资质级别对象
        /// <para>
        /// 示例:url/api/OG/RelatedQualificationLevel/Delete
        /// </para>
        /// </summary>
        /// <param name="id">待删除关联资质级别主键Json对象</param>
        /// <returns>true no false</returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Because this is an HTTP GET action, the id binds from the query string and is null
            // if that parameter is absent.
            return WitRealDelete(id);
        }        

        /// <summary>
        /// 更新关联资质级别对象
        /// <para>
        /// 示例:url/api/OG/RelatedQualificationLevel/Update
        /// </para>
        /// </summary>
        /// <param name="entity">待更新关联资质级别Json对象</param>
        /// <returns>true no false</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_OG_RELATED_QUALIFICATION_LEVEL entity)
        {
            // The whole record is taken from the JSON body. Any field the client omits keeps its
            // default value.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新关联资质级别对象
        /// <para>
        /// 示例:url/api/OG/RelatedQualificationLevel/BatchUpdate
        /// </para>
        /// </summary>
        /// <param name="entity">待更新关联资质级别Json对象</param>
        /// <returns>true no false</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_OG_RELATED_QUALIFICATION_LEVEL> entity)
        {
            // The null-conditional access makes a missing body pass null Data to the base method
            // instead of failing here.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 根据主键集合批量删除关联资质级别对象集合
        /// <para>
        /// 示例:url/api/OG/RelatedQualificationLevel/BatchDelete
        /// </para>
        /// </summary>
        /// <param name="ids">待删除关联资质级别主键Json对象</param>
        /// <returns>true no false</returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The keys arrive together as one query-string value. How they are split is up to the
            // base method.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 根据过滤条件获取关联资质级别单一对象(所有关联对象的数据都会加载)
        /// <para>
        /// 示例:url/api/OG/RelatedQualificationLevel/Get
        /// </para>
        /// </summary>
        /// <param name="filter">关联资质级别过滤器</param>
        /// <returns>关联资质级别对象</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_OG_RELATED_QUALIFICATION_LEVEL> Get([FromBody] KeywordFilter filter)
        {
            // This uses the same filter as Entities and returns one object rather than a list.
            return WitEntity(filter: filter);
        }
    }
}
