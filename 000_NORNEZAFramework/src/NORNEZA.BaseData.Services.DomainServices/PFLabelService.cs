using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.BaseData.Services.DomainServices
{
    /// <summary>
    /// 标签服务
    /// </summary>
    public class PFLabelService : DomainServiceBase, IPFLabelService
    {
    }
}
