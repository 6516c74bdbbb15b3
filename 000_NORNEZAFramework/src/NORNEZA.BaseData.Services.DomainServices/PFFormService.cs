using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.BaseData.Services.DomainServices
{
    /// <summary>
    /// 表单服务
    /// </summary>
    public class PFFormService : DomainServiceBase, IPFFormService
    {
    }
}
