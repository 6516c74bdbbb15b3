using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.BaseData.Services.Services.FM
{
    /// <summary>
    /// 用户服务
    /// </summary>
    public class FMUserService : DomainServiceBase, IFMUserService
    {
    }
}
