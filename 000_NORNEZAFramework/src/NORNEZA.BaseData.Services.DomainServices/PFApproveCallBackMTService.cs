using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.BaseData.Services.DomainServices
{
    /// <summary>
    /// 审批回调服务
    /// </summary>
    public class PFApproveCallBackMTService : DomainServiceBase, IPFApproveCallBackMTService
    {
    }
}
