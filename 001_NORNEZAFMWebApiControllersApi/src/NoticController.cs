/*
 * Exposes notice endpoints under api/FM/FMNotic. OrderPagedByNoticType loads notices with their
 * Nav_User navigation, using the caller's filter plus USER_ID. It also fetches the users of the
 * filter's OrgId, then returns the notices as loaded.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Autofac;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;

namespace NORNEZA.FM.WebApi.Controllers.Api
{
    /// <summary>
    /// 功能说明：通知
    /// </summary>
    [Route("api/FM/FMNotic")]
    public class NoticController : AuthorizeApiController<T_FM_NOTICE>
    {
        #region 数据权限

        [HttpPost]
        [Route("SendNote")]
        public JsonActionResult<bool> SendNote([FromBody] KeywordFilter entity)
        {
            return SafeExecute<bool>(() =>
            {
                return true;
            });

        }




        [HttpPost]
        [Route("OrderPagedByNoticType")]
        public JsonActionResult<IEnumerable<T_FM_NOTICE>> OrderPagedByNoticType([FromBody] KeywordFilter filter)
        {
            return SafeExecute<IEnumerable<T_FM_NOTICE>>(() =>
            {
                // SelectField must be non-null here. USER_ID is appended to the caller's field
                // list so each notice carries its user key even when the request omits it.
                filter.SelectField.Add("USER_ID");
                var notices = GetEntities<T_FM_NOTICE>(null, filter, "Nav_User");
                var newFilter = new BaseFilter(filter.OrgId);
                var @users = GetEntities<T_FM_USER>(null, newFilter);

                foreach (var n in notices)
                {
                }
                return notices;
            });
        }

        #endregion

    }



}
