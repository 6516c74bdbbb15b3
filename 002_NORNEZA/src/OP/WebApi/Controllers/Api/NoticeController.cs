/*
 * Saves a T_OP_NOTICE together with its detail rows: FullUpdate detaches Nav_NoticeDetails,
 * updates the notice alone, then batch-saves the details inside one UnifiedCommit.
 */
using NORNEZA.BaseData.Domain.Entities.OP;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.OP.WebApi.Controllers.Api
{
    [Route("api/OP/OPNotice")]
    public class NoticeController : AuthorizeApiController<T_OP_NOTICE>
    {
        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_OP_NOTICE entity)
        {
            return SafeExecute<bool>(delegate ()
            {
                var noticeDetails = entity.Nav_NoticeDetails;
                // The notice update is thus issued without its detail collection attached.
                entity.Nav_NoticeDetails = null;

                UnifiedCommit(() =>
                {

                    UpdateEntityNoCommit(entity);

                    // With a null detail list only the notice is updated.
                    if (noticeDetails != null)
                    {
                        BantchSaveEntityNoCommit(noticeDetails);
                    }

                });

                return true;
            });
        }

    }
}
