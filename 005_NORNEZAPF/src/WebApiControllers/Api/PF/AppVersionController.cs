/*
 * Manages app version records and their attached file rows. DeleteRelation removes a version's
 * file rows and then the version, inside one UnifiedCommit. FullUpdate saves a version and its
 * Nav_Files list together in the same way.
 */
using NORNEZA.BaseData.Domain.Entities.T4;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;

namespace NORNEZA.PF.WebApiControllers.Api.PF
{
    [Route("api/PF/AppVersion")]
    public class AppVersionController : AuthorizeApiController<T_PF_APP_VERSION>
    {
        [Route("DeleteRelation")]
        [HttpGet]
        public JsonActionResult<bool> DeleteRelation(string id)
        {
            return SafeExecute(() =>
            {
                // Guid.Parse throws on a malformed id.
                var versionID = Guid.Parse(id);

                UnifiedCommit(() =>
                {
                    // File rows are removed before their version within the same commit.
                    DeleteEntityNoCommit<T_PF_APP_VERSION_FILE>(i => i.APP_VERSION_ID == versionID);

                    DeleteEntityNoCommit<T_PF_APP_VERSION>(i => i.ID == versionID);
                });

                return true;
            });
        }

        [Route("FullUpdate")]
        [HttpPost]
        public JsonActionResult<bool> FullUpdate([FromBody] T_PF_APP_VERSION entity)
        {
            return SafeExecute(() =>
            {
                var detail = entity.Nav_Files;
                // The files are detached before the update so that only the version row is
                // updated, and they are saved separately by the batch save.
                entity.Nav_Files = null;

                UnifiedCommit(() =>
                {
                    UpdateEntityNoCommit<T_PF_APP_VERSION>(entity);

                    // A null file list updates only the version and leaves existing files
                    // untouched.
                    if (detail != null)
                    {
                        BantchSaveEntityNoCommit<T_PF_APP_VERSION_FILE>(detail);
                    }
                });

                return true;
            });
        }
    }
}
