using System.Threading.Tasks;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.IServices.FM
{
    /// <summary>
    /// 部门服务
    /// </summary>
    public interface IFMDepartmentService : IDomainService
    {
        /// <summary>
        /// 把 parentIds 及其全部下级部门加入 departmentIds
        /// </summary>
        void GetDepartmentIds(Guid orgId, List<Guid> parentIds, ref List<Guid> departmentIds);

        /// <summary>
        /// 条件所属组织未删除的部门
        /// </summary>
        Task<List<T_FM_DEPARTMENT>> GetDepartmentListAsync(KeywordFilter filter);
    }
}
