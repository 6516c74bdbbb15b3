/*
 * Exposes T_HM_OCCUPATIONAL_RISK records through HTTP actions. Each one binds the request input,
 * calls an inherited Wit* method of AuthorizeApiController and returns its result unchanged. The
 * controller has no fields, so calls share no state here and need no order.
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
    /// Each action's route is appended here, producing URLs such as
    /// api/HM/OccupationalRisk/BatchUpdate.
    /// </summary>
    [Route("api/HM/OccupationalRisk")]
    public class OccupationalRiskController : AuthorizeApiController<T_HM_OCCUPATIONAL_RISK>
    {
        #region 获取数据列表(不分页)
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_OCCUPATIONAL_RISK>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(filter: filter);
        }
        #endregion

        #region 获取数据排序列表(不分页)

        [HttpPost]
        [Route("OrderEntities")]

        public JsonActionResult<IEnumerable<T_HM_OCCUPATIONAL_RISK>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Same KeywordFilter body as Entities; the only change is the call to
            // WitOrderEntities.
            return WitOrderEntities(filter: filter);
        }
        #endregion

        #region 获取分页数据
        [HttpPost]
        [Route("Paged")]

        public PagedActionResult<T_HM_OCCUPATIONAL_RISK> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Takes a KeywordPageFilter from the body and returns a PagedActionResult, not a plain
            // list.
            return WitPaged(pageFilter: pageFilter);
        }
        #endregion

        #region 获取分页数据排序列表
        [HttpPost]
        [Route("OrderPaged")]

        public PagedActionResult<T_HM_OCCUPATIONAL_RISK> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(pageFilter: pageFilter);
        }


        #endregion

        #region 作废
        [HttpGet]
        [Route("Delete")]

        public JsonActionResult<bool> Delete(string id)
        {
            // GET request, so id comes from the query string, as in Delete?id=..., and reaches
            // WitRealDelete as is.
            return WitRealDelete(id);
        }

        #endregion

        #region  修改
        [HttpPost]
        [Route("Update")]

        public JsonActionResult<bool> Update([FromBody] T_HM_OCCUPATIONAL_RISK entity)
        {
            // The full T_HM_OCCUPATIONAL_RISK in the body is forwarded with no check in this
            // action.
            return WitUpdate(entity);
        }

        #endregion

        #region

        [HttpPost]
        [Route("BatchUpdate")]

        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_OCCUPATIONAL_RISK> entity)
        {
            // When the body is absent, entity is null and ?. hands WitBantchUpdate a null instead
            // of throwing.
            return WitBantchUpdate(entity?.Data);
        }

        #endregion

        #region

        [HttpGet]
        [Route("BatchDelete")]

        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // ids stays one raw query-string value; nothing here splits or checks it.
            return WitRealBatchDelete(ids);
        }


        #endregion


        #region 根据过滤条件获取一个
        [HttpPost]
        [Route("Get")]

        public JsonActionResult<T_HM_OCCUPATIONAL_RISK> Get([FromBody] KeywordFilter filter)
        {
            // One record is returned for the filter, unlike the list from Entities.
            return WitEntity(filter: filter);
        }

        #endregion




    }
}
