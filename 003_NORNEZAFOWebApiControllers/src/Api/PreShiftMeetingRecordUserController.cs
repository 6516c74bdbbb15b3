/*
 * Serves HTTP endpoints for T_FO_PRE_SHIFT_MEETING_RECORD_USER rows. Each action only hands its
 * bound input to an inherited Wit* helper of the generic base controller, which is closed over
 * that entity type, and returns that helper's result unchanged. Query actions read a KeywordFilter
 * or KeywordPageFilter from the JSON body and pass null as the helper's first argument. Delete
 * actions read their ids from the query string. The class holds no state of its own, so the
 * actions can be called in any order.
 */
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using EntityTabl = NORNEZA.MS.Domain.Entities.FO;

namespace NORNEZA.FO.WebApi.Controllers.Api
{
    /// <summary>
    /// The class route is joined to each action route, so Entities answers at
    /// api/FO/PreShiftMeetingRecordUser/Entities.
    /// </summary>
    [Route("api/FO/PreShiftMeetingRecordUser")]
    public class PreShiftMeetingRecordUserController : NORNEZA.Utility.AuthorizeApiController<EntityTabl.T_FO_PRE_SHIFT_MEETING_RECORD_USER>
    {
        /// <summary>
        /// 根据动态条件查询，返回多行
        /// </summary>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<EntityTabl.T_FO_PRE_SHIFT_MEETING_RECORD_USER>> Entities([FromBody] KeywordFilter filter)
        {
            // Same input as OrderEntities; the two actions differ only in which helper receives
            // the filter.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 根据动态条件查询,排序，返回多行
        /// </summary>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<EntityTabl.T_FO_PRE_SHIFT_MEETING_RECORD_USER>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 根据动态条件查询，返回多行分页
        /// </summary>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<EntityTabl.T_FO_PRE_SHIFT_MEETING_RECORD_USER> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The page filter goes straight to the helper, and its paged result is returned as is.
            var result = WitPaged(null, pageFilter);
            return result;
        }

        /// <summary>
        /// 根据动态条件查询，排序,返回多行分页
        /// </summary>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<EntityTabl.T_FO_PRE_SHIFT_MEETING_RECORD_USER> OrderPaged([FromBody] KeywordPageFilter pageFilter)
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
            // HttpGet puts the id in the query string, as in Delete?id=..., and the raw string is
            // passed on.
            return WitRealDelete(id);

        }


        //【修改增加接口】
        /// <summary>
        /// 修改增加
        /// </summary>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] EntityTabl.T_FO_PRE_SHIFT_MEETING_RECORD_USER entity)
        {
            return WitUpdate(entity);
        }


        //【批量保存接口】
        /// <summary>
        /// 修改增加
        /// </summary>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<EntityTabl.T_FO_PRE_SHIFT_MEETING_RECORD_USER> entity)
        {
            // The null-conditional read sends null to the helper when the body is missing, instead
            // of throwing a null reference here.
            return WitBantchUpdate(entity?.Data);
        }



        /// <summary>
        /// 根据id批量删除
        /// </summary>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The ids arrive as one query-string value, and any splitting is left to the helper.
            return WitRealBatchDelete(ids);
        }

        //【GET接口】
        /// <summary>
        /// 根据动态条件查询实体
        /// </summary>
        [HttpPost]
        [Route("Get")]
        public new JsonActionResult<EntityTabl.T_FO_PRE_SHIFT_MEETING_RECORD_USER> Get([FromBody] KeywordFilter filter)
        {
            // The new modifier hides a Get inherited from the base controller, so a call through a
            // base-typed reference does not reach this action.
            return WitEntity(null, filter);
        }
    }
}
