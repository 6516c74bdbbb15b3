
/*
 * Flat node that GetRolePermissionTree links into a tree by matching ParentCode against another
 * node's Code.
 */
namespace NORNEZA.BaseData.Domain.ApiModel.FM
{
    /// <summary>
    /// 权限树的平面节点：编号、上级编号、标题、是否选中
    /// </summary>
    public class FormInfo
    {
        public string Code { get; set; }

        public string ParentCode { get; set; }

        public string Title { get; set; }

        public bool IsCheck { get; set; }
    }
}
