
/*
 * Picks users in an organization by user IDs or department IDs, all held as strings. Both lists
 * start empty.
 */
namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// 按用户或部门选用户的条件
    /// </summary>
    public class SelectUsersModel
    {
        public string OrgId { get; set; }

        public List<string> UserIds { get; set; } = new List<string>();

        public List<string> DepartmentIds { get; set; } = new List<string>();
    }
}
