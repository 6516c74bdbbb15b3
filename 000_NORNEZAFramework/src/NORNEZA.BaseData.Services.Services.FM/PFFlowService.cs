using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.BaseData.Services.Services.FM
{
    /// <summary>
    /// 流程服务
    /// </summary>
    public class PFFlowService : DomainServiceBase, IPFFlowService
    {
    }
}
