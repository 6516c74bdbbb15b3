/*
 * Serves HTTP endpoints for T_FO_TECH_DISCLOSURE_FROM rows. Each action forwards its bound input
 * to an inherited Wit* helper of the generic base controller typed to that entity and returns the
 * result unchanged. Filters and entities are read from the JSON body, and delete ids are read from
 * the query string. The controller keeps no fields, so the requests are independent of one
 * another.
 */
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using EntityTabl = NORNEZA.MS.Domain.Entities.FO;

namespace NORNEZA.FO.WebApi.Controllers.Api
{
    /// <summary>
    /// Every action path begins with this prefix, for example api/FO/TechDisclosureFrom/Paged.
    /// </summary>
    [Route("api/FO/TechDisclosureFrom")]
    public class TechDisclosureFromController : NORNEZA.Utility.AuthorizeApiController<EntityTabl.T_FO_TECH_DISCLOSURE_FROM>
    {
        /// <summary>
        /// 根据动态条件查询，返回多行
        /// </summary>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<EntityTabl.T_FO_TECH_DISCLOSURE_FROM>> Entities([FromBody] KeywordFilter filter)
        {
            // Null is passed as the first helper argument, and the filter alone carries the
            // request's criteria.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 根据动态条件查询,排序，返回多行
        /// </summary>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<EntityTabl.T_FO_TECH_DISCLOSURE_FROM>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 根据动态条件查询，返回多行分页
        /// </summary>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<EntityTabl.T_FO_TECH_DISCLOSURE_FROM> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            var result = WitPaged(null, pageFilter);
            return result;
        }

        /// <summary>
        /// 根据动态条件查询，排序,返回多行分页
        /// </summary>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<EntityTabl.T_FO_TECH_DISCLOSURE_FROM> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Same page filter as Paged; choosing WitOrderPaged is the only difference.
            var result = WitOrderPaged(null, pageFilter);
            return result;
        }

        //【删除接口】
        /// <summary>
        /// 删除
        /// </summary>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // HttpGet makes the id a query-string value, as in Delete?id=...
            return WitRealDelete(id);

        }


        //【修改增加接口】
        /// <summary>
        /// 修改增加
        /// </summary>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] EntityTabl.T_FO_TECH_DISCLOSURE_FROM entity)
        {
            return WitUpdate(entity);
        }


        //【批量保存接口】
        /// <summary>
        /// 修改增加
        /// </summary>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<EntityTabl.T_FO_TECH_DISCLOSURE_FROM> entity)
        {
            // The null-conditional operator turns a missing body into a null Data argument instead
            // of a null reference exception.
            return WitBantchUpdate(entity?.Data);
        }



        /// <summary>
        /// 根据id批量删除
        /// </summary>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The ids are received as one string and passed on unparsed.
            return WitRealBatchDelete(ids);
        }

        //【GET接口】
        /// <summary>
        /// 根据动态条件查询实体
        /// </summary>
        [HttpPost]
        [Route("Get")]
        public new JsonActionResult<EntityTabl.T_FO_TECH_DISCLOSURE_FROM> Get([FromBody] KeywordFilter filter)
        {
            // The new modifier hides the inherited Get for callers that reference this controller
            // type.
            return WitEntity(null, filter);
        }
    }
}
