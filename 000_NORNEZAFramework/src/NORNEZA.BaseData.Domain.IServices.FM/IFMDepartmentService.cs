using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.IServices.FM
{
    /// <summary>
    /// 部门服务
    /// </summary>
    public interface IFMDepartmentService : IDomainService
    {
    }
}
