using NORNEZA.BaseData.Domain.Entities.OP;

namespace NORNEZA.BaseData.Domain.IServices.API
{
    /// <summary>
    /// 菜单服务
    /// </summary>
    public interface IMenuServiceContract : IEntityServiceContract
    {
        /// <summary>
        /// 本服务的菜单所属的应用类型
        /// </summary>
        List<int> AppTypes { get; }

        /// <summary>
        /// 租户角色（租户）已有的菜单
        /// </summary>
        List<T_OP_ROLE_MENU> GetCheckRoleMenus(string roleId);
    }
}
