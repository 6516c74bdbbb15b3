
/*
 * One page of permission forms. TotalCount counts every matching form and can exceed Forms.Count.
 */
namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// 权限表单的分页结果
    /// </summary>
    public class RolePermissionFormResultModel
    {
        public int TotalCount { get; set; }

        public List<RolePermissionFormModel> Forms { get; set; } = new List<RolePermissionFormModel>();
    }
}
