/*
 * Exposes department–post link records (T_SC_DEPARTMENT_POST) through nine routes under
 * api/SC/DepartmentPost. Every action forwards its model-bound input to a matching
 * AuthorizeApiController helper and returns what that helper produces, so this class adds no
 * logic, validation or state. The list, paging and single-record reads accept a KeywordFilter or
 * KeywordPageFilter in a POST body. Update and BatchUpdate also post JSON, while Delete and
 * BatchDelete are GET requests with query-string keys.
 */
using Microsoft.AspNetCore.Mvc;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using NORNEZA.MS.Domain.Entities.SC.SC;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    /// <summary>
    /// Combined with each action's own route, this yields paths such as POST
    /// api/SC/DepartmentPost/Get.
    /// </summary>
    [Route("api/SC/DepartmentPost")]
    public class DepartmentPostController : AuthorizeApiController<T_SC_DEPARTMENT_POST>
    {
        /// <summary>
        /// 实体对象集合
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_SC_DEPARTMENT_POST>> Entities([FromBody] KeywordFilter filter)
        {
            // Passes null as the first helper argument; the filter from the body is not inspected
            // or altered in this method.
            return this.WitEntities(null, filter);
        }

        /// <summary>
        /// 实体对象集合
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_SC_DEPARTMENT_POST>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return this.WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 分页查询实体对象
        /// </summary>
        /// <param name="pageFilter">分页条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_SC_DEPARTMENT_POST> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The page filter is forwarded as received, so page size, index and keyword handling
            // are all decided by WitPaged.
            return this.WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 分页查询实体对象
        /// </summary>
        /// <param name="pageFilter">分页条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_SC_DEPARTMENT_POST> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return this.WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 彻底删除实体对象
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // With no route template for id, the value comes from the query string; a request
            // without it forwards null.
            return this.WitRealDelete(id);
        }

        /// <summary>
        /// 保存实体对象
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_SC_DEPARTMENT_POST entity)
        {
            return this.WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新实体
        /// 其他字段默认值
        /// ID -new 其他字段赋默认值
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_SC_DEPARTMENT_POST> entity)
        {
            // Unwraps Data from the batch wrapper; a null body becomes a null argument because of
            // the null-conditional operator.
            return this.WitBantchUpdate(entity?.Data);
        }
        /// <summary>
        /// 批量删除
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return this.WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 
        /// 部门岗位表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_SC_DEPARTMENT_POST> Get([FromBody] KeywordFilter filter)
        {
            // Uses the same KeywordFilter type as Entities but returns a single record, and
            // WitEntity decides which record that is.
            return this.WitEntity(null, filter);
        }


    }
}
