using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.BaseData.Services.Sys
{
    /// <summary>
    /// 组织服务
    /// </summary>
    public class FMOrganizationService : DomainServiceBase, IFMOrganizationService
    {
    }
}
