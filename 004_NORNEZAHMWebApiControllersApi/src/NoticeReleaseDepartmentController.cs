/*
 * Publishes T_HM_NOTICE_RELEASE_DEPARTMENT records at api/HM/NoticeReleaseDepartment. Every action
 * delegates in one call to a method of the AuthorizeApiController base and returns the result as
 * is. Filters and entities are read from JSON request bodies, ids from query parameters, and each
 * query call passes null as the first argument. The class holds no fields, so the order of calls
 * does not matter here.
 */
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;

using Microsoft.AspNetCore.Mvc;
using NORNEZA.MS.Domain.Entities.HM;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    /// <summary>
    /// 发布范围基本选择控制器
    /// </summary>
	[Route("api/HM/NoticeReleaseDepartment")]
    public class NoticeReleaseDepartmentController : AuthorizeApiController<T_HM_NOTICE_RELEASE_DEPARTMENT>
    {
        #region 重写API方法

        /// <summary>
        /// 获取数据集合
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns>返回数据集</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_NOTICE_RELEASE_DEPARTMENT>> Entities([FromBody] KeywordFilter filter)
        {
            // POST .../NoticeReleaseDepartment/Entities binds the body to a KeywordFilter, which
            // WitEntities uses with null to produce the returned list.
            return base.WitEntities(null, filter);
        }

        /// <summary>
        /// 获取数据集合（并排序）
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns>返回数据集</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_NOTICE_RELEASE_DEPARTMENT>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Accepts the same filter as Entities; any sorting comes from WitOrderEntities.
            return base.WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 获取数据集合（分页）
        /// </summary>
        /// <param name="pageFilter">过滤器</param>
        /// <returns>返回数据集</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_NOTICE_RELEASE_DEPARTMENT> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // WitPaged builds the PagedActionResult; the paging values travel inside the
            // KeywordPageFilter body.
            return base.WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 获取数据集合（并排序分页）
        /// </summary>
        /// <param name="pageFilter">过滤器</param>
        /// <returns>返回数据集</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_NOTICE_RELEASE_DEPARTMENT> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Combined sorting and paging are delegated to WitOrderPaged, with the usual null
            // first argument.
            return base.WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 删除发布范围模块选择单表数据
        /// </summary>
        /// <returns>返回删除结果</returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The id is bound from the request, e.g. .../Delete?id=x, and goes to WitRealDelete
            // unvalidated, including when it is null or empty.
            return base.WitRealDelete(id);
        }

        /// <summary>
        /// 修改发布范围模块选择单表数据
        /// </summary>
        /// <param name="entity">要修改发布范围模块选择单表</param>
        /// <returns>返回修改结果</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_HM_NOTICE_RELEASE_DEPARTMENT? entity)
        {
            // A null entity from a missing body is passed to WitUpdate as is; the bool it returns
            // is the response.
            return base.WitUpdate(entity);
        }

        /// <summary>
        /// 批量修改发布范围模块选择单表数据
        /// </summary>
        /// <param name="entity">要修改的发布范围模块选择单表</param>
        /// <returns>返回修改结果</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_HM_NOTICE_RELEASE_DEPARTMENT>? entity)
        {
            // Unwraps only Data; entity?.Data turns a missing wrapper into null rather than an
            // exception before WitBantchUpdate is called.
            return base.WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除指定编号的发布范围模块选择单表根据编号
        /// </summary>
        /// <param name="ids">要批量删除发布范围模块选择单表Id合集，多个间用英文逗号隔开</param>
        /// <returns>返回批量删除结果</returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // No splitting happens here; WitRealBatchDelete gets the ids text whole, such as
            // "a,b,c".
            return base.WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 根据条件获取一个发布范围模块选择单表
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns>返回一个符合条件的发布范围模块选择单表</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_HM_NOTICE_RELEASE_DEPARTMENT> Get([FromBody] KeywordFilter filter)
        {
            // A single record is fetched via WitEntity with null and the filter, matching the
            // argument pattern of the other queries.
            return base.WitEntity(null, filter);
        }
        #endregion
    }
}
