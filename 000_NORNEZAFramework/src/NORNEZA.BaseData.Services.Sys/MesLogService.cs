using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.BaseData.Services.Sys
{
    /// <summary>
    /// 系统日志服务
    /// </summary>
    public class MesLogService : DomainServiceBase, IMesLog
    {
    }
}
