using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.BaseData.Services.Services.FM
{
    /// <summary>
    /// 流程审批服务
    /// </summary>
    public class FMFlowPermitService : DomainServiceBase, IFMFlowPermitService
    {
    }
}
