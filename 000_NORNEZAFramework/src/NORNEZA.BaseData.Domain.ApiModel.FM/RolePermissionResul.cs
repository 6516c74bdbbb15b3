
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
    

        /// <summary>
        /// 平铺的权限项
        /// </summary>
        public List<FormInfo> rowList { get; set; } = new();

        /// <summary>
        /// 已绑定的租户
        /// </summary>
        public List<string> checkTenants { get; set; } = new();

        /// <summary>
        /// 根节点
        /// </summary>
        public List<RolePermissionTreeModel> rootNodes { get; set; } = new();

        /// <summary>
        /// 关联ID
        /// </summary>
        public string RelationshipId { get; set; }

        /// <summary>
        /// 勾选项
        /// </summary>
        public List<string> CheckKeys { get; set; } = new();

        /// <summary>
        /// 勾选的末级项
        /// </summary>
        public List<string> LastCheckKeys { get; set; } = new();
    }
}
