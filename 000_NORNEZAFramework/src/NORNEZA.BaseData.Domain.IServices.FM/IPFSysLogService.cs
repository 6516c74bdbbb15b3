using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.IServices.FM
{
    /// <summary>
    /// 操作日志服务
    /// </summary>
    public interface IPFSysLogService : IDomainService
    {
    }
}
