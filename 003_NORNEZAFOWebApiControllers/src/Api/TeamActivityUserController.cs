/*
 * Serves HTTP endpoints for T_FO_TEAM_ACTIVITY_USER rows through the generic base controller
 * closed over that entity. Each action binds its input, passes it to one inherited Wit* helper and
 * returns that helper's result without change. The list, paged and single-row queries pass null
 * first and the filter second. This class adds no state or call order of its own.
 */
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using EntityTabl = NORNEZA.MS.Domain.Entities.FO;

namespace NORNEZA.FO.WebApi.Controllers.Api
{
    /// <summary>
    /// The prefix plus the action route gives paths such as api/FO/TeamActivityUser/Get.
    /// </summary>
    [Route("api/FO/TeamActivityUser")]
    public class TeamActivityUserController : NORNEZA.Utility.AuthorizeApiController<EntityTabl.T_FO_TEAM_ACTIVITY_USER>
    {
        /// <summary>
        /// 根据动态条件查询，返回多行
        /// </summary>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<EntityTabl.T_FO_TEAM_ACTIVITY_USER>> Entities([FromBody] KeywordFilter filter)
        {
            // The unordered and ordered list actions share one input shape and differ only in the
            // helper.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 根据动态条件查询,排序，返回多行
        /// </summary>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<EntityTabl.T_FO_TEAM_ACTIVITY_USER>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 根据动态条件查询，返回多行分页
        /// </summary>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<EntityTabl.T_FO_TEAM_ACTIVITY_USER> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The local variable only holds the helper's result before it is returned.
            var result = WitPaged(null, pageFilter);
            return result;
        }

        /// <summary>
        /// 根据动态条件查询，排序,返回多行分页
        /// </summary>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<EntityTabl.T_FO_TEAM_ACTIVITY_USER> OrderPaged([FromBody] KeywordPageFilter pageFilter)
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
            // Bound from the query string under HttpGet, for example Delete?id=...
            return WitRealDelete(id);

        }


        //【修改增加接口】
        /// <summary>
        /// 修改增加
        /// </summary>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] EntityTabl.T_FO_TEAM_ACTIVITY_USER entity)
        {
            return WitUpdate(entity);
        }


        //【批量保存接口】
        /// <summary>
        /// 修改增加
        /// </summary>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<EntityTabl.T_FO_TEAM_ACTIVITY_USER> entity)
        {
            // A null body yields a null Data argument rather than an exception here.
            return WitBantchUpdate(entity?.Data);
        }



        /// <summary>
        /// 根据id批量删除
        /// </summary>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The whole ids string is forwarded as received.
            return WitRealBatchDelete(ids);
        }

        //【GET接口】
        /// <summary>
        /// 根据动态条件查询实体
        /// </summary>
        [HttpPost]
        [Route("Get")]
        public new JsonActionResult<EntityTabl.T_FO_TEAM_ACTIVITY_USER> Get([FromBody] KeywordFilter filter)
        {
            // Hides an inherited Get through the new modifier, so only references typed as this
            // controller see it.
            return WitEntity(null, filter);
        }
    }
}
