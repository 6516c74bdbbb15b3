using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.IServices.FM
{
    /// <summary>
    /// 部门服务
    /// </summary>
    public interface IFMDepartmentService : IDomainService
    {
        /// <summary>
        /// 把 departmentIds 下各级子部门加入 allDepartmentIds
        /// </summary>
        void GetDepartmentIds(Guid orgId, List<Guid> departmentIds, ref List<Guid> allDepartmentIds);
    }
}
