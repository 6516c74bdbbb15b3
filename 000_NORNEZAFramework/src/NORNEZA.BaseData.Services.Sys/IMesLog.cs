using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Services.Sys
{
    /// <summary>
    /// 系统日志服务
    /// </summary>
    public interface IMesLog : IDomainService
    {
    }
}
