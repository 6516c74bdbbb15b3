using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.IServices
{
    /// <summary>
    /// 业务操作日志服务
    /// </summary>
    public interface IBSOperateLogService : IDomainService
    {
    }
}
