/*
 * Maps HTTP requests on T_HM_MONITOR_MEASURES records to the generic operations inherited from
 * AuthorizeApiController. Every action binds its input from the body or the query string, calls
 * one Wit* method and returns its result untouched. With no fields of its own, the controller
 * shares no state between actions.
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
    /// The generic argument fixes the entity type for every inherited call; the prefix combines
    /// with action routes into URLs such as api/HM/MonitorMeasures/Get.
    /// </summary>
    [Route("api/HM/MonitorMeasures")]
    public class MonitorMeasuresController : AuthorizeApiController<T_HM_MONITOR_MEASURES>
    {
        #region 获取数据列表(不分页)
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_MONITOR_MEASURES>> Entities([FromBody] KeywordFilter filter)
        {
            // A plain list request: the KeywordFilter comes from the JSON body and no paging
            // object is involved.
            return WitEntities(filter: filter);
        }
        #endregion

        #region 获取数据排序列表(不分页)

        [HttpPost]
        [Route("OrderEntities")]

        public JsonActionResult<IEnumerable<T_HM_MONITOR_MEASURES>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(filter: filter);
        }
        #endregion

        #region 获取分页数据
        [HttpPost]
        [Route("Paged")]

        public PagedActionResult<T_HM_MONITOR_MEASURES> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(pageFilter: pageFilter);
        }
        #endregion

        #region 获取分页数据排序列表
        [HttpPost]
        [Route("OrderPaged")]

        public PagedActionResult<T_HM_MONITOR_MEASURES> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Same input and return type as Paged; only the called method changes to
            // WitOrderPaged.
            return WitOrderPaged(pageFilter: pageFilter);
        }


        #endregion

        #region 作废
        [HttpGet]
        [Route("Delete")]

        public JsonActionResult<bool> Delete(string id)
        {
            // GET with id in the query string, for example Delete?id=..., which is handed straight
            // to WitRealDelete.
            return WitRealDelete(id);
        }

        #endregion

        #region  修改
        [HttpPost]
        [Route("Update")]

        public JsonActionResult<bool> Update([FromBody] T_HM_MONITOR_MEASURES entity)
        {
            // Update receives the full record in the body and forwards it unchanged.
            return WitUpdate(entity);
        }

        #endregion

        #region

        [HttpPost]
        [Route("BatchUpdate")]

        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_MONITOR_MEASURES> entity)
        {
            // A null body yields a null entity, and the ?. operator then passes null instead of
            // throwing here.
            return WitBantchUpdate(entity?.Data);
        }

        #endregion

        #region

        [HttpGet]
        [Route("BatchDelete")]

        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The ids string is not split or validated here; it is passed on as one value.
            return WitRealBatchDelete(ids);
        }


        #endregion


        #region 根据过滤条件获取一个
        [HttpPost]
        [Route("Get")]

        public JsonActionResult<T_HM_MONITOR_MEASURES> Get([FromBody] KeywordFilter filter)
        {
            // Same filter as Entities, but the result is one T_HM_MONITOR_MEASURES from WitEntity.
            return WitEntity(filter: filter);
        }

        #endregion




    }
}
