
/*
 * Pairs one organization's ID, held as a string, with the department GUIDs checked in it.
 */
namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// 角色在一个组织中选中的部门
    /// </summary>
    public class OrgRuleDeptCheck
    {
        public string OrgId { get; set; }

        public List<Guid> departmentCheckedKeys { get; set; } = new List<Guid>();
    }
}
