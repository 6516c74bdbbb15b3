/*
 * Returns the stored path of the first file attached to the most recently created app version
 * whose UPGRADE is UALL.
 */
using NORNEZA.BaseData.Domain.Entities.T4;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Mvc;
using System.Linq;

namespace NORNEZA.PF.WebApiControllers.Api.PF
{
    [Route("api/PF/AppVersionInfo")]
    public class AppVersionInfoController : NORNEZAApiController<T_PF_APP_VERSION>
    {
        [Route("LastVersionUrl")]
        [HttpGet]
        public JsonActionResult<string> LastVersionUrl()
        {
            return SafeExecute(() =>
            {
                var filter = new BaseFilter();
                // The query targets tenant "01", ignores the org rule, and sorts by CREATE_TIME
                // descending, so the newest matching version is taken.
                filter.IsSpecifyDb = true;
                filter.SpecifyTenant = "01";
                filter.IgnoreOrgRule = true;
                filter.Order = DbOrder.DESC;
                filter.Sort = "CREATE_TIME";

                var instance = GetEntity<T_PF_APP_VERSION>(i => i.UPGRADE == (int)NORNEZA.BaseData.Domain.Enums.APPUpgradeType.UALL, filter, "Nav_Files.Nav_ImgFile.Nav_File");

                // Yields null when no version or no attached file exists.
                return instance?.Nav_Files?.FirstOrDefault()?.Nav_ImgFile.Nav_File.FILE_PATH;
            });
        }
    }
}
