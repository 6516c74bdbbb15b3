
/*
 * Permission tree node with a child list that starts empty. GetRolePermissionTree builds these
 * nodes from flat FormInfo rows under one synthetic root whose key and title are empty.
 */
namespace NORNEZA.BaseData.Domain.ApiModel.FM
{
    /// <summary>
    /// 权限树节点
    /// </summary>
    public class RolePermissionTreeModel
    {
        public string title { get; set; }

        public string key { get; set; }

        public bool IsCheck { get; set; }

        public List<RolePermissionTreeModel> children { get; set; } = new List<RolePermissionTreeModel>();

        /// <summary>
        /// 由平面节点建树：返回一个根，其子节点为上级不在列表中的节点
        /// </summary>
        public static List<RolePermissionTreeModel> GetRolePermissionTree(List<FormInfo> formInfos)
        {
            var codes = new HashSet<string>(formInfos.Select(t => t.Code));
            // A row whose ParentCode is null or matches no listed Code goes under the empty key,
            // so it becomes a direct child of the root.
            var byParent = formInfos.ToLookup(t => codes.Contains(t.ParentCode ?? string.Empty) ? t.ParentCode : string.Empty);
            var visited = new HashSet<FormInfo>();
            // visited.Add is false for a row already placed, which stops recursion in a parent
            // cycle. Rows in a cycle that doesn't hang from the root are left out.
            List<RolePermissionTreeModel> Children(string code) => byParent[code].Where(t => visited.Add(t))
                .Select(t => new RolePermissionTreeModel { key = t.Code, title = t.Title, IsCheck = t.IsCheck, children = Children(t.Code) }).ToList();
            var root = new RolePermissionTreeModel { key = string.Empty, title = string.Empty, children = Children(string.Empty) };
            return new List<RolePermissionTreeModel> { root };
        }
    }
}
