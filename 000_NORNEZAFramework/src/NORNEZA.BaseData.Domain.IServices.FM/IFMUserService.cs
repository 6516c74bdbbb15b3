using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.IServices.FM
{
    /// <summary>
    /// 用户服务
    /// </summary>
    public interface IFMUserService : IDomainService
    {
        /// <summary>
        /// 审批角色为 roleName 的第一个启用的用户；没有时为 null，msg 说明
        /// </summary>
        T_FM_USER GetRoleUser(ref string msg, string roleName);

        /// <summary>
        /// 部门中岗位为 postId 的启用的用户
        /// </summary>
        List<T_FM_USER> GetDepPostUser(ref string msg, Guid departmentId, Guid postId);

        /// <summary>
        /// 用户的生产单元；userId 为空时取当前用户
        /// </summary>
        List<int> GetMineType(Guid? userId);

        /// <summary>
        /// 部门及其下级部门的在用人员
        /// </summary>
        List<T_FM_USER> GetDownUser(Guid departmentId, params string[] includes);

        /// <summary>
        /// 部门本级的在用人员及直属下级部门的负责人
        /// </summary>
        List<T_FM_USER> GetUserContentNextHead(Guid departmentId);
    }
}
