/*
 * A session contract exposing user, department and organisation identity plus data rules.
 */
namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 当前请求的会话
    /// </summary>
    public interface ISession
    {
        /// <summary>
        /// User and department each appear twice, as string ids and as nullable Guid ids. Nothing
        /// here keeps each pair in step.
        /// </summary>
        string UserId { get; set; }
        Guid? UserID { get; set; }
        string UserCode { get; set; }
        string UserName { get; set; }
        string DepartmentId { get; set; }
        Guid? DepartmentID { get; set; }
        Guid? OrgId { get; set; }
        Guid? RootOrgId { get; set; }
        string MineType { get; set; }
        string[] DataRule { get; set; }
    }
}
