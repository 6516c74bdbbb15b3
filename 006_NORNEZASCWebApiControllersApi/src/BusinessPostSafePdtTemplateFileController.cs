/*
 * Maps nine HTTP endpoints for T_SC_POST_SAFE_PDT_TEMPLATE_FILE records. Each endpoint passes its
 * bound request data straight to a helper inherited from AuthorizeApiController and returns that
 * helper's result unchanged, so querying, persistence and response shaping all happen in the base
 * class. The read endpoints take a keyword or page filter from the JSON body through POST, while
 * the two delete endpoints use GET with query-string values. The controller holds no state of its
 * own and needs no call order.
 */
using Microsoft.AspNetCore.Mvc;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using NORNEZA.MS.Domain.Entities.SC;

namespace NORNEZA.SC.WebApi.Controllers.Api
{
    /// <summary>
    /// The class route is prefixed to every action route, so for example the Entities action
    /// answers POST api/SC/PostSafePdtTemplateFile/Entities.
    /// </summary>
    [Route("api/SC/PostSafePdtTemplateFile")]
    public class PostSafePdtTemplateFileController : AuthorizeApiController<T_SC_POST_SAFE_PDT_TEMPLATE_FILE>
    {
        /// <summary>
        /// 实体对象集合
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_SC_POST_SAFE_PDT_TEMPLATE_FILE>> Entities([FromBody] KeywordFilter filter)
        {
            // The first argument is passed as null and the body filter is forwarded as received,
            // so any filtering rules live in WitEntities.
            return this.WitEntities(null, filter);
        }

        /// <summary>
        /// 实体对象集合
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_SC_POST_SAFE_PDT_TEMPLATE_FILE>> OrderEntities([FromBody] KeywordFilter filter)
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
        public PagedActionResult<T_SC_POST_SAFE_PDT_TEMPLATE_FILE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paged and OrderPaged differ only in which base helper receives the page filter; both
            // pass null as the first argument.
            return this.WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 分页查询实体对象
        /// </summary>
        /// <param name="pageFilter">分页条件</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_SC_POST_SAFE_PDT_TEMPLATE_FILE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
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
            // The route has no {id} segment and the parameter has no binding attribute, so id is
            // bound from the query string, as in Delete?id=..., and is null when absent.
            return this.WitRealDelete(id);
        }

        /// <summary>
        /// 保存实体对象
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_SC_POST_SAFE_PDT_TEMPLATE_FILE entity)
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
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_SC_POST_SAFE_PDT_TEMPLATE_FILE> entity)
        {
            // The null-conditional access means a missing or null request body hands null to
            // WitBantchUpdate instead of throwing here.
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
        /// 岗位-安全用品-模板附件
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_SC_POST_SAFE_PDT_TEMPLATE_FILE> Get([FromBody] KeywordFilter filter)
        {
            return this.WitEntity(null, filter);
        }


    }
}
