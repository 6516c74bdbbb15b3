
/*
 * Holds only a title, naming a group of permission buttons.
 */
namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// 权限表单按钮分组
    /// </summary>
    public class RolePermissionFormBtnTempModel
    {
        public string Title { get; set; }
    }
}
