/*
 * Serves HTTP endpoints for T_FO_TEAM_ACTIVITY rows through the generic base controller closed
 * over that entity. Every action forwards its bound argument to one inherited Wit* helper and
 * returns what it gets back. Filters come from the JSON request body; single and batch delete ids
 * come from the query string. No fields are kept, and each request stands alone.
 */
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using EntityTabl = NORNEZA.MS.Domain.Entities.FO;

namespace NORNEZA.FO.WebApi.Controllers.Api
{
    /// <summary>
    /// Action routes hang off this prefix, for example api/FO/TeamActivity/OrderPaged.
    /// </summary>
    [Route("api/FO/TeamActivity")]
    public class TeamActivityController : NORNEZA.Utility.AuthorizeApiController<EntityTabl.T_FO_TEAM_ACTIVITY>
    {
        /// <summary>
        /// 根据动态条件查询，返回多行
        /// </summary>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<EntityTabl.T_FO_TEAM_ACTIVITY>> Entities([FromBody] KeywordFilter filter)
        {
            // The leading null is passed unchanged to the helper; only the filter carries request
            // data.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 根据动态条件查询,排序，返回多行
        /// </summary>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<EntityTabl.T_FO_TEAM_ACTIVITY>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 根据动态条件查询，返回多行分页
        /// </summary>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<EntityTabl.T_FO_TEAM_ACTIVITY> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // No post-processing happens between the helper call and the return.
            var result = WitPaged(null, pageFilter);
            return result;
        }

        /// <summary>
        /// 根据动态条件查询，排序,返回多行分页
        /// </summary>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<EntityTabl.T_FO_TEAM_ACTIVITY> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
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
            // Under HttpGet the id binds from the query string, as in Delete?id=...
            return WitRealDelete(id);

        }


        //【修改增加接口】
        /// <summary>
        /// 修改增加
        /// </summary>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] EntityTabl.T_FO_TEAM_ACTIVITY entity)
        {
            return WitUpdate(entity);
        }


        //【批量保存接口】
        /// <summary>
        /// 修改增加
        /// </summary>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<EntityTabl.T_FO_TEAM_ACTIVITY> entity)
        {
            // If the body deserializes to null, entity?.Data yields null rather than throwing, and
            // that null goes to the helper.
            return WitBantchUpdate(entity?.Data);
        }



        /// <summary>
        /// 根据id批量删除
        /// </summary>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // A single string carries all the ids; its format is whatever the helper accepts.
            return WitRealBatchDelete(ids);
        }

        //【GET接口】
        /// <summary>
        /// 根据动态条件查询实体
        /// </summary>
        [HttpPost]
        [Route("Get")]
        public new JsonActionResult<EntityTabl.T_FO_TEAM_ACTIVITY> Get([FromBody] KeywordFilter filter)
        {
            // The new keyword hides an inherited Get, so only calls typed against this controller
            // bind to this version.
            return WitEntity(null, filter);
        }
    }
}
