using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.BaseData.Services.DomainServices
{
    /// <summary>
    /// 业务操作日志服务
    /// </summary>
    public class BSOperateLogService : DomainServiceBase, IBSOperateLogService
    {
    }
}
