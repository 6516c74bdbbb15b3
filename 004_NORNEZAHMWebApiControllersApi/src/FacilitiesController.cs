/*
 * Serves T_HM_FACILITIES records under api/HM/Facilities. Each action is a one-line pass-through
 * to a Wit-prefixed helper inherited from AuthorizeApiController<T_HM_FACILITIES>. Query actions
 * read a KeywordFilter or KeywordPageFilter from the JSON body, while the delete actions read id
 * strings from the query. The class holds no state, so filtering, paging and deletion behave
 * however the base class implements them.
 */
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Autofac;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.Infrastructure.Api;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    /// <summary>
    /// 综合设施表 控制器
    /// </summary>
    [Route("api/HM/Facilities")]
    
    public class FacilitiesController : AuthorizeApiController<T_HM_FACILITIES>
    {
        #region 公共接口

        /// <summary>
        /// The first argument is always null here, and the body filter is passed second, unchanged.
        /// </summary>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_FACILITIES>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_FACILITIES>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_FACILITIES> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_FACILITIES> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

       
        /// <summary>
        /// The route has no {id} segment, so id binds from the query string, as in Delete?id=abc;
        /// if it is omitted, null is forwarded.
        /// </summary>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return WitRealDelete(id);
        }

        #endregion

        #region 扩展接口（Acion）

        /// <summary>
        /// 编辑
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_HM_FACILITIES entity)
        {
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量编辑 control
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_FACILITIES> entity)
        {
            // The ?. operator turns a missing body into a null argument for WitBantchUpdate
            // instead of throwing here.
            return WitBantchUpdate(entity?.Data);
        }


        /// <summary>
        /// 批量删除  逗号分割
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // ids is forwarded unsplit, so ids=a,b,c reaches WitRealBatchDelete as the one string
            // "a,b,c".
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// This uses the same filter shape and null first argument as Entities, but the result type
        /// holds a single entity.
        /// </summary>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_HM_FACILITIES> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }

        
        #endregion

        #region private
        #endregion
    }
}
