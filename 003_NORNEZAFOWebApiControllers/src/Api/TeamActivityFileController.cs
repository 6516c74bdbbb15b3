/*
 * Serves HTTP endpoints for T_FO_TEAM_ACTIVITY_FILE rows. Each action is a one-line pass-through
 * to an inherited Wit* helper of the generic base controller typed to that entity. Reads take a
 * KeywordFilter or KeywordPageFilter from the JSON body with null as the helper's first argument,
 * writes take the entity or a batch wrapper from the body, and deletes take ids from the query
 * string. No state is shared between the actions.
 */
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using EntityTabl = NORNEZA.MS.Domain.Entities.FO;

namespace NORNEZA.FO.WebApi.Controllers.Api
{
    /// <summary>
    /// Combined with each action route, so the batch save answers at
    /// api/FO/TeamActivityFile/BatchUpdate.
    /// </summary>
    [Route("api/FO/TeamActivityFile")]
    public class TeamActivityFileController : NORNEZA.Utility.AuthorizeApiController<EntityTabl.T_FO_TEAM_ACTIVITY_FILE>
    {
        /// <summary>
        /// 根据动态条件查询，返回多行
        /// </summary>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<EntityTabl.T_FO_TEAM_ACTIVITY_FILE>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 根据动态条件查询,排序，返回多行
        /// </summary>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<EntityTabl.T_FO_TEAM_ACTIVITY_FILE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Ordering is chosen by calling WitOrderEntities instead of WitEntities; the arguments
            // are identical.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 根据动态条件查询，返回多行分页
        /// </summary>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<EntityTabl.T_FO_TEAM_ACTIVITY_FILE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            var result = WitPaged(null, pageFilter);
            return result;
        }

        /// <summary>
        /// 根据动态条件查询，排序,返回多行分页
        /// </summary>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<EntityTabl.T_FO_TEAM_ACTIVITY_FILE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paged and OrderPaged take the same page filter and differ only in the helper called.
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
            // The id comes from the query string because the action uses HttpGet.
            return WitRealDelete(id);

        }


        //【修改增加接口】
        /// <summary>
        /// 修改增加
        /// </summary>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] EntityTabl.T_FO_TEAM_ACTIVITY_FILE entity)
        {
            // The bound body entity is forwarded whole; nothing is validated in this action.
            return WitUpdate(entity);
        }


        //【批量保存接口】
        /// <summary>
        /// 修改增加
        /// </summary>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<EntityTabl.T_FO_TEAM_ACTIVITY_FILE> entity)
        {
            // Only the wrapper's Data is forwarded, and a missing body turns into a null argument
            // through the null-conditional operator.
            return WitBantchUpdate(entity?.Data);
        }



        /// <summary>
        /// 根据id批量删除
        /// </summary>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return WitRealBatchDelete(ids);
        }

        //【GET接口】
        /// <summary>
        /// 根据动态条件查询实体
        /// </summary>
        [HttpPost]
        [Route("Get")]
        public new JsonActionResult<EntityTabl.T_FO_TEAM_ACTIVITY_FILE> Get([FromBody] KeywordFilter filter)
        {
            // The new keyword hides the base class's Get for callers typed as this controller.
            return WitEntity(null, filter);
        }


    }
}
