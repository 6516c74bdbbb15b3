/*
 * Holds a session's user, department, organisation and data-rule values. Every property is
 * settable and none is validated.
 */
namespace NORNEZA.Infrastructure.Api
{
    /// <summary>
    /// 会话数据
    /// </summary>
    public class SessionData
    {
        public Guid? UserId { get; set; }
        public string UserCode { get; set; }
        public string UserName { get; set; }
        public Guid? DepartmentId { get; set; }
        public Guid? OrgId { get; set; }
        public Guid? RootOrgId { get; set; }
        public string MineType { get; set; }
        /// <summary>
        /// Nothing here initialises DataRule, so it may be null.
        /// </summary>
        public string[] DataRule { get; set; }
    }
}
