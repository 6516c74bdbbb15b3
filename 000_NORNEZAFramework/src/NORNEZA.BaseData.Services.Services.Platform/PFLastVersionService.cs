/*
 * Returns the version string of the most recently created version record visible under the given
 * organisation.
 */
using NORNEZA.BaseData.Domain.Entities.PF;
using NORNEZA.BaseData.Domain.IServices.Platform;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.BaseData.Services.Services.Platform
{
    /// <summary>
    /// 平台版本服务：版本记录（T_PF_VERSION_MANAGE）按创建时间取最新
    /// </summary>
    public class PFLastVersionService : DomainServiceBase, IPFLastVersionService
    {
        private readonly ICommonService commonService;

        public PFLastVersionService(ICommonService commonService)
        {
            this.commonService = commonService;
        }

        public string GetLastVersion(KeywordFilter filter)
        {
            // A null filter still queries, passing a null org ID to BaseFilter. When no record
            // exists, the result is null rather than an exception.
            return commonService.GetEntities<T_PF_VERSION_MANAGE>(null, new BaseFilter(filter?.OrgId), false)
                .OrderByDescending(t => t.CREATE_TIME).FirstOrDefault()?.VERSION;
        }
    }
}
