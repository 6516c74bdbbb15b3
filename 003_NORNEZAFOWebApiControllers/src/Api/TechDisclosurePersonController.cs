/*
 * Exposes list, paged, single-get, update and delete endpoints for T_FO_TECH_DISCLOSURE_PERSON
 * rows, each passing its request straight to a helper inherited from AuthorizeApiController. None
 * adds its own condition: every query helper receives null as the extra predicate, so results
 * depend only on the posted KeywordFilter or KeywordPageFilter.
 */
using NORNEZA.MS.Domain.Entities.FO;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;

using NORNEZA.Infrastructure.Core;

using System.Linq.Expressions;

namespace NORNEZA.FO.WebApi.Controllers.Api
{
    [Route("api/FO/TechDisclosurePerson")]
    public class TechDisclosurePersonController : NORNEZA.Utility.AuthorizeApiController<T_FO_TECH_DISCLOSURE_PERSON>
    {
        /// <summary>
        ///获取列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_FO_TECH_DISCLOSURE_PERSON>> Entities([FromBody]KeywordFilter filter)
        {
            return WitEntities(null, filter);


        }

        /// <summary>
        ///获取列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FO_TECH_DISCLOSURE_PERSON>> OrderEntities([FromBody] KeywordFilter filter)
        {

            // Same query shape as Entities, but routed through the ordering helper, so the order
            // comes from WitOrderEntities.
            return WitOrderEntities(null, filter);


        }
        /// <summary>
        ///获取分页
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_FO_TECH_DISCLOSURE_PERSON> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);


        }

        /// <summary>
        ///获取分页
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_FO_TECH_DISCLOSURE_PERSON> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paged counterpart of OrderEntities; the page size and index come from the posted
            // KeywordPageFilter.
            return WitOrderPaged(null, pageFilter);


        }

        /// <summary>
        ///删除
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
         
                // Takes a single id from the query string and goes through WitRealDelete rather
                // than a plain delete helper.
                return WitRealDelete(id);
           
        }
        /// <summary>
        ///修改
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody]T_FO_TECH_DISCLOSURE_PERSON entity)
        {
            // The whole posted entity is handed to WitUpdate unchanged.
            return WitUpdate(entity);
        }



        /// <summary>
        ///修改
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_FO_TECH_DISCLOSURE_PERSON> entity)
        {
         
                // A missing body gives null through ?., so WitBantchUpdate receives null instead
                // of this method throwing.
                return WitBantchUpdate(entity?.Data);
  
        }


        /// <summary>
        ///批量删除
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // ids arrives as one query-string value; how it is split into separate ids is decided
            // in WitRealBatchDelete.
            return WitRealBatchDelete(ids);
   
        }

        /// <summary>
        ///获取实体
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_FO_TECH_DISCLOSURE_PERSON> Get([FromBody] KeywordFilter filter)
        {
            // Returns one entity matched by the posted filter, again with no extra predicate.
            return WitEntity(null, filter);
        }

    }
}
