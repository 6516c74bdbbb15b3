using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.IServices
{
    /// <summary>
    /// 审批回调服务
    /// 审批流回调服务
    /// </summary>
    public interface IPFApproveCallBackService : IDomainService
    {
    }
}
