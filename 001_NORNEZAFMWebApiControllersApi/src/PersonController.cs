/*
 * Handles T_FM_PERSON records at api/FM/Person. Each action is a single pass-through to a helper
 * from AuthorizeApiController<T_FM_PERSON>. POST actions take a filter or entity from the JSON
 * body, while the GET deletes read ids from the query string. The class keeps no fields, so
 * changing how persons are queried or stored means changing the base helpers, not this file.
 */
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.FM.WebApi.Controllers.Api
{
    /// <summary>
    /// 在线人员管理Controller
    /// </summary>
    [Route("api/FM/Person")]
    public class PersonController : AuthorizeApiController<T_FM_PERSON>
    {
        #region Get
        /// <summary>
        /// 多个
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_PERSON>> Entities([FromBody] KeywordFilter filter)
        {
            // Becomes POST api/FM/Person/Entities. It forwards null and the bound filter with no
            // checks of its own.
            return WitEntities(null, filter);
        }
        /// <summary>
        /// 多个带排序
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_PERSON>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Uses the same request body as Entities, answered by WitOrderEntities.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 分页
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FM_PERSON> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Accepts a KeywordPageFilter and returns WitPaged's PagedActionResult.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 分页带排序
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FM_PERSON> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // The ordered version of Paged, implemented by WitOrderPaged.
            return WitOrderPaged(null, pageFilter);
        }
        #endregion
        #region Edit
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The id comes from the query string of this GET, e.g. Delete?id=x, and is null when
            // absent.
            return WitRealDelete(id);
        }
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_PERSON entity)
        {
            // The person record is taken from the JSON body and forwarded to WitUpdate unchanged.
            return WitUpdate(entity);
        }
        /// <summary>
        /// 批量保存(增/改)
        /// </summary>
        /// <param name="entity">要更新的数据</param>
        /// <returns>成功或失败</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_FM_PERSON> entity)
        {
            // The expression entity?.Data makes a null body reach the helper as null instead of
            // failing here.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        /// <param name="ids">多个ID 以 , 分隔</param>
        /// <returns>成功或失败</returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The ids query value, e.g. a,b, is forwarded as one string and is not split here.
            return WitRealBatchDelete(ids);
        }

        #endregion
        /// <summary>
        /// 单个查询
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FM_PERSON> Get([FromBody] KeywordFilter filter)
        {
            // Takes the same filter as Entities, but WitEntity returns one T_FM_PERSON instead of
            // a list.
            return WitEntity(null, filter);
        }
    }
}
