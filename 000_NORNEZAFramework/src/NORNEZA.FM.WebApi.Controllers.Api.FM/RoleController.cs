/*
 * Builds a role-permission tree of organizations from a flat list and marks one node as checked.
 * GetTreeData recurses on PARENT_ID, so it scans the whole list once per node. SelectCheck walks
 * the built tree and changes its nodes in place.
 */
using NORNEZA.BaseData.Domain.ApiModel.FM;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Utility;

namespace NORNEZA.FM.WebApi.Controllers.Api.FM
{
    /// <summary>
    /// 角色：组织权限树的辅助方法（GetTreePermissionForms 所调用）
    /// </summary>
    public partial class RoleController : AuthorizeApiController<T_FM_ROLE>
    {
        /// <summary>
        /// 由平面列表递归取 node 的下级组织
        /// </summary>
        private List<RolePermissionTreeModel> GetTreeData(IEnumerable<T_FM_ORGANIZATION> list, T_FM_ORGANIZATION node)
        {
            // The PARENT_ID links must not form a cycle, or this recursion never ends.
            return list.Where(x => x.PARENT_ID == node.ID)
                .Select(item => new RolePermissionTreeModel { title = item.NAME, key = item.ID.ToString(), children = GetTreeData(list, item) })
                .ToList();
        }

        /// <summary>
        /// 选中树中键为 key 的节点，返回该树
        /// </summary>
        private List<RolePermissionTreeModel> SelectCheck(List<RolePermissionTreeModel> tree, string key)
        {
            foreach (var node in tree)
            {
                if (node.key == key)
                    node.IsCheck = true;
                // Keeps descending after a match, so every node with that key gets checked.
                SelectCheck(node.children, key);
            }
            return tree;
        }
    }
}
