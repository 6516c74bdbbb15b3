/*
 * Serves T_HM_LICENSE_ANALYSIS_FILE records over HTTP. Each action binds its request input and
 * passes it unchanged to an inherited Wit* method of AuthorizeApiController, then returns that
 * method's result. The class declares no fields, so its actions share no state here and need no
 * call order.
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
    /// ASP.NET Core joins this prefix with each action's route, so Entities answers at
    /// api/HM/LicenseAnalysisFile/Entities.
    /// </summary>
    [Route("api/HM/LicenseAnalysisFile")]
    public class LicenseAnalysisFileController : AuthorizeApiController<T_HM_LICENSE_ANALYSIS_FILE>
    {
        #region 获取数据列表(不分页)
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_LICENSE_ANALYSIS_FILE>> Entities([FromBody] KeywordFilter filter)
        {
            // The filter is read from the JSON body and the result is a whole list, with no
            // paging.
            return WitEntities(filter: filter);
        }
        #endregion

        #region 获取数据排序列表(不分页)

        [HttpPost]
        [Route("OrderEntities")]

        public JsonActionResult<IEnumerable<T_HM_LICENSE_ANALYSIS_FILE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(filter: filter);
        }
        #endregion

        #region 获取分页数据
        [HttpPost]
        [Route("Paged")]

        public PagedActionResult<T_HM_LICENSE_ANALYSIS_FILE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(pageFilter: pageFilter);
        }
        #endregion

        #region 获取分页数据排序列表
        [HttpPost]
        [Route("OrderPaged")]

        public PagedActionResult<T_HM_LICENSE_ANALYSIS_FILE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Takes the same KeywordPageFilter as Paged and differs only in calling WitOrderPaged
            // instead of WitPaged.
            return WitOrderPaged(pageFilter: pageFilter);
        }


        #endregion

        #region 作废
        /// <summary>
        /// Bound to GET, so id comes from the query string, as in Delete?id=..., and gets no check
        /// here.
        /// </summary>
        [HttpGet]
        [Route("Delete")]

        public JsonActionResult<bool> Delete(string id)
        {
            return WitRealDelete(id);
        }

        #endregion

        #region  修改
        [HttpPost]
        [Route("Update")]

        public JsonActionResult<bool> Update([FromBody] T_HM_LICENSE_ANALYSIS_FILE entity)
        {
            return WitUpdate(entity);
        }

        #endregion

        #region

        [HttpPost]
        [Route("BatchUpdate")]

        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_LICENSE_ANALYSIS_FILE> entity)
        {
            // If the body is missing, entity is null and the ?. operator passes null on instead of
            // throwing here.
            return WitBantchUpdate(entity?.Data);
        }

        #endregion

        #region

        [HttpGet]
        [Route("BatchDelete")]

        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // ids is one raw query-string value, handed on with no parsing here.
            return WitRealBatchDelete(ids);
        }


        #endregion


        #region 根据过滤条件获取一个
        [HttpPost]
        [Route("Get")]

        public JsonActionResult<T_HM_LICENSE_ANALYSIS_FILE> Get([FromBody] KeywordFilter filter)
        {
            // Takes the same filter as Entities but returns one record from WitEntity rather than
            // a list.
            return WitEntity(filter: filter);
        }

        #endregion




    }
}
