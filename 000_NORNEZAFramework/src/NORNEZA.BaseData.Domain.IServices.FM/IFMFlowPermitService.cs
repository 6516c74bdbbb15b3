using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.IServices.FM
{
    /// <summary>
    /// 流程审批服务
    /// </summary>
    public interface IFMFlowPermitService : IDomainService
    {
    }
}
