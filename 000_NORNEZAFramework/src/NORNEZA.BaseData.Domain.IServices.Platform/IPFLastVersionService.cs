using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.IServices.Platform
{
    /// <summary>
    /// 平台版本服务
    /// </summary>
    public interface IPFLastVersionService : IDomainService
    {
        /// <summary>
        /// 最新发布的平台 Release 编号（组织的最新版本记录的 VERSION）；无记录时为 null
        /// </summary>
        string GetLastVersion(KeywordFilter filter);
    }
}
