/*
 * Exposes T_FM_UNIT records over HTTP under api/FM/Unit with list, ordered list, paged, ordered
 * paged, single fetch, update, delete and batch delete actions. Each action forwards straight to
 * an inherited Wit* helper, so AuthorizeApiController does all of the query, save and result
 * handling.
 */
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace NORNEZA.FM.WebApi.Controllers.Api.FM
{/// <summary>
 /// 【单位】的领域模型: 
 /// </summary>
    [Route("api/FM/Unit")]
    public class UnitController : AuthorizeApiController<T_FM_UNIT>
    {
        #region public methods
        //默认的方法
        /// <summary>
        /// 查询数据列表方法
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_UNIT>> Entities([FromBody]KeywordFilter filter)
        {
            // The null first argument adds no condition from this controller, so the posted filter
            // alone decides which units come back.
            return WitEntities<T_FM_UNIT>(null, filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_UNIT>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities<T_FM_UNIT>(null, filter);
        }
        /// <summary>
        /// 查询数据分页记录
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FM_UNIT> Paged([FromBody]KeywordPageFilter pageFilter)
        {
            // Paged and OrderPaged take a KeywordPageFilter and return a PagedActionResult, while
            // Entities and OrderEntities return the whole matching list.
            return WitPaged<T_FM_UNIT>(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FM_UNIT> OrderPaged([FromBody]KeywordPageFilter pageFilter)
        {
            return WitOrderPaged<T_FM_UNIT>(null, pageFilter);
        }

        /// <summary>
        /// 删除一条记录
        /// </summary>
        /// <param name="id">记录的ID</param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Delete and BatchDelete are GET actions that read id or ids from the query string,
            // and both use the Real variants of the delete helpers.
            return WitRealDelete(id);
        }
        /// <summary>
        /// 更新一个实体对象
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody]T_FM_UNIT entity)
        {
            // The posted entity goes to WitUpdate unchanged; no field is filled in or checked
            // here.
            return WitUpdate(entity);
        }

       

        /// <summary>
        /// 批量删除记录
        /// </summary>
        /// <param name="ids">id集合</param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return WitRealBatchDelete(ids);
        }

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FM_UNIT> Get([FromBody]KeywordFilter filter)
        {
            //实现查询一个实体的逻辑
            return WitEntity<T_FM_UNIT>(null, filter);
        }
        #endregion
    }
}
