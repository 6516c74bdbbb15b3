/*
 * Snapshots each organisation's ID, parent and name into one Redis key, so other code can read the
 * hierarchy without querying the database.
 */
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.Api.Redis;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.BaseData.Services.Sys
{
    /// <summary>
    /// 组织服务
    /// </summary>
    public class FMOrganizationService : DomainServiceBase, IFMOrganizationService
    {
        /// <summary>
        /// 组织缓存的键
        /// </summary>
        public const string OrgCacheKey = "FM_ORGANIZATION_CACHE";

        private readonly ICommonService commonService;

        public FMOrganizationService(ICommonService commonService)
        {
            this.commonService = commonService;
        }

        /// <summary>
        /// 把当前库的全部组织（主键、上级、名称）写入 Redis
        /// </summary>
        public void SetOrgCache()
        {
            // IgnoreOrgRule lifts the organisation filter, so rows of all organisations are read.
            // Only three columns are projected into anonymous objects.
            var orgs = commonService.GetEntities<T_FM_ORGANIZATION>(null, new BaseFilter { IgnoreOrgRule = true }, false)
                .Select(t => new { t.ID, t.PARENT_ID, t.NAME }).ToList();
            // The value -1 stores the list without expiry, and each call overwrites the whole key.
            CsRedisManager.StringSet(OrgCacheKey, orgs, -1);
        }
    }
}
