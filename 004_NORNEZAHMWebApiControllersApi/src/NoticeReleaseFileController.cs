/*
 * Offers HTTP operations on T_HM_NOTICE_RELEASE_FILE records. Each action reads its input, passes
 * it unchanged to one inherited Wit* method of AuthorizeApiController and returns that result. No
 * fields are defined here, so the actions share no state and can be called in any order.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.Utility;
using AutoMapper;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    /// <summary>
    /// Combined with each action's route, this gives endpoints such as
    /// api/HM/NoticeReleaseFile/OrderEntities.
    /// </summary>
    [Route("api/HM/NoticeReleaseFile")]
    public class NoticeReleaseFileController : AuthorizeApiController<T_HM_NOTICE_RELEASE_FILE>
    {
        #region 获取数据列表(不分页)
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_NOTICE_RELEASE_FILE>> Entities([FromBody] KeywordFilter filter)
        {
            // Returns every match for the body's KeywordFilter at once, with no page size applied
            // here.
            return WitEntities(filter: filter);
        }
        #endregion

        #region 获取数据排序列表(不分页)

        [HttpPost]
        [Route("OrderEntities")]

        public JsonActionResult<IEnumerable<T_HM_NOTICE_RELEASE_FILE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(filter: filter);
        }
        #endregion

        #region 获取分页数据
        [HttpPost]
        [Route("Paged")]

        public PagedActionResult<T_HM_NOTICE_RELEASE_FILE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paging input arrives as a KeywordPageFilter in the body, and the reply type is
            // PagedActionResult.
            return WitPaged(pageFilter: pageFilter);
        }
        #endregion

        #region 获取分页数据排序列表
        [HttpPost]
        [Route("OrderPaged")]

        public PagedActionResult<T_HM_NOTICE_RELEASE_FILE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(pageFilter: pageFilter);
        }


        #endregion

        #region 作废
        [HttpGet]
        [Route("Delete")]

        public JsonActionResult<bool> Delete(string id)
        {
            // Because the action is GET, id is bound from the query string, for example
            // Delete?id=..., and goes to WitRealDelete unchecked.
            return WitRealDelete(id);
        }

        #endregion

        #region  修改
        [HttpPost]
        [Route("Update")]

        public JsonActionResult<bool> Update([FromBody] T_HM_NOTICE_RELEASE_FILE entity)
        {
            // The record to change is the whole JSON body, passed on without checks here.
            return WitUpdate(entity);
        }

        #endregion

        #region

        [HttpPost]
        [Route("BatchUpdate")]

        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_NOTICE_RELEASE_FILE> entity)
        {
            // Only Data is passed on; a missing body gives null through ?. rather than an
            // exception in this method.
            return WitBantchUpdate(entity?.Data);
        }

        #endregion

        #region

        [HttpGet]
        [Route("BatchDelete")]

        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // Also GET: ids is a single query-string value that this method does not parse.
            return WitRealBatchDelete(ids);
        }


        #endregion


        #region 根据过滤条件获取一个
        [HttpPost]
        [Route("Get")]

        public JsonActionResult<T_HM_NOTICE_RELEASE_FILE> Get([FromBody] KeywordFilter filter)
        {
            // WitEntity gives one record for the filter, whereas Entities returns a list for the
            // same input.
            return WitEntity(filter: filter);
        }

        #endregion




    }
}
