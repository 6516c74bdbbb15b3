using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.IServices.FM
{
    /// <summary>
    /// 部门服务
    /// </summary>
    public interface IFMDepartmentService : IDomainService
    {
        /// <summary>
        /// 把 departmentIds 的全部下级部门加入 result
        /// </summary>
        void GetDepartmentIds(Guid orgId, List<Guid> departmentIds, ref List<Guid> result);
    }
}
