using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.BaseData.Services.Services.FM
{
    /// <summary>
    /// 操作日志服务
    /// </summary>
    public class PFSysLogService : DomainServiceBase, IPFSysLogService
    {
    }
}
