/*
 * Gives HTTP access to T_HM_MANAGEMENT_MEASURES records. Each action only binds its request input
 * and forwards it to an inherited Wit* method of AuthorizeApiController, then returns that
 * method's result. No fields are declared here, so nothing is carried between calls and they can
 * arrive in any order.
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
    /// Action routes are appended to this prefix, giving URLs such as
    /// api/HM/ManagementMeasures/Paged.
    /// </summary>
    [Route("api/HM/ManagementMeasures")]
    public class ManagementMeasuresController : AuthorizeApiController<T_HM_MANAGEMENT_MEASURES>
    {
        #region 获取数据列表(不分页)
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_MANAGEMENT_MEASURES>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(filter: filter);
        }
        #endregion

        #region 获取数据排序列表(不分页)

        [HttpPost]
        [Route("OrderEntities")]

        public JsonActionResult<IEnumerable<T_HM_MANAGEMENT_MEASURES>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Differs from Entities only in calling WitOrderEntities; the KeywordFilter body is
            // the same.
            return WitOrderEntities(filter: filter);
        }
        #endregion

        #region 获取分页数据
        [HttpPost]
        [Route("Paged")]

        public PagedActionResult<T_HM_MANAGEMENT_MEASURES> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // The body is a KeywordPageFilter, and the reply is a PagedActionResult rather than
            // the JsonActionResult that the list actions return.
            return WitPaged(pageFilter: pageFilter);
        }
        #endregion

        #region 获取分页数据排序列表
        [HttpPost]
        [Route("OrderPaged")]

        public PagedActionResult<T_HM_MANAGEMENT_MEASURES> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(pageFilter: pageFilter);
        }


        #endregion

        #region 作废
        [HttpGet]
        [Route("Delete")]

        public JsonActionResult<bool> Delete(string id)
        {
            // id is a plain string taken from the query string of a GET request and is passed to
            // WitRealDelete without a format check.
            return WitRealDelete(id);
        }

        #endregion

        #region  修改
        [HttpPost]
        [Route("Update")]

        public JsonActionResult<bool> Update([FromBody] T_HM_MANAGEMENT_MEASURES entity)
        {
            // The whole entity is read from the JSON body and forwarded with no check in this
            // action.
            return WitUpdate(entity);
        }

        #endregion

        #region

        [HttpPost]
        [Route("BatchUpdate")]

        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_MANAGEMENT_MEASURES> entity)
        {
            // Only the Data member of the BatchUpdateModel is forwarded; ?. turns a null model
            // into a null argument rather than an exception.
            return WitBantchUpdate(entity?.Data);
        }

        #endregion

        #region

        [HttpGet]
        [Route("BatchDelete")]

        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return WitRealBatchDelete(ids);
        }


        #endregion


        #region 根据过滤条件获取一个
        [HttpPost]
        [Route("Get")]

        public JsonActionResult<T_HM_MANAGEMENT_MEASURES> Get([FromBody] KeywordFilter filter)
        {
            // Uses WitEntity, so a single record comes back for the filter instead of the list
            // that Entities returns.
            return WitEntity(filter: filter);
        }

        #endregion




    }
}
