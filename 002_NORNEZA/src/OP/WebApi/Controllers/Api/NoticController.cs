/*
 * Exposes POST api/OP/OPNotic/SendNote, whose delegate returns true through SafeExecute without
 * reading the posted KeywordFilter.
 */
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.OP.WebApi.Controllers.Api
{
    [Route("api/OP/OPNotic")]
    public class NoticController : AuthorizeApiController<T_FM_NOTICE>
    {
        [HttpPost]
        [Route("SendNote")]
        public JsonActionResult<bool> SendNote([FromBody] KeywordFilter entity)
        {
            return SafeExecute<bool>(delegate ()
            {
                return true;
            });
        }
    }
}
