using NORNEZA.BaseData.Domain.IServices.EX;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.BaseData.Services.Services.EX
{
    /// <summary>
    /// 实体操作服务
    /// </summary>
    public class EntityOperateService : DomainServiceBase, IEntityOperateService
    {
    }
}
