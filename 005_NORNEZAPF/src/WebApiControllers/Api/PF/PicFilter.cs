/*
 * Saves a picture filter and its detail rows in a single unified commit: the entity update and the
 * batch save of the details use the no-commit variants inside UnifiedCommit.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Api.Redis;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;

namespace NORNEZA.PF.WebApiControllers.Api.PF
{
    [Route("api/PF/PFPicFilter")]
    [RootOrg]
    public class PicFilter : AuthorizeApiController<T_PF_PIC_FILTER>
    {
        [HttpPost, Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_PF_PIC_FILTER entity)
        {
            return SafeExecute(() =>
            {
                var detail = entity.Nav_PicFilterDetail;
                // The details are taken off the entity before the update, so they are written only
                // through the separate batch save below.
                entity.Nav_PicFilterDetail = null;
                this.UnifiedCommit(() =>
                {
                    UpdateEntityNoCommit(entity);
                    // When the request carries no details, only the filter row itself is updated.
                    if (detail != null)
                        BantchSaveEntityNoCommit(detail);

                });



                return true;
            });
        }
    }
}
