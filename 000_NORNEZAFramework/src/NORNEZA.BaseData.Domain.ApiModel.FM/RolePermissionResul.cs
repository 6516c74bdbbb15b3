
namespace NORNEZA.BaseData.Domain.ApiModel.FM
{
    /// <summary>
    /// 角色权限树的结果
    /// </summary>
    public class RolePermissionResul
    {
        /// <summary>
        /// 组织权限树
        /// </summary>
        public List<RolePermissionTreeModel> RolePermissionTree { get; set; } = new List<RolePermissionTreeModel>();

        /// <summary>
        /// 菜单权限树
        /// </summary>
        public List<RolePermissionTreeModel> rolePermissionTreeModels { get; set; } = new List<RolePermissionTreeModel>();

        /// <summary>
        /// 选中的键
        /// </summary>
        public List<string> checks { get; set; } = new List<string>();

        /// <summary>
        /// 选中的叶子键
        /// </summary>
        public List<string> checkLastKey { get; set; } = new List<string>();
    }
}
