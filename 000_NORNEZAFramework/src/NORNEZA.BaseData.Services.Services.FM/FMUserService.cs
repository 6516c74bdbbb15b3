/*
 * Looks up users for approval and staffing through the inherited CommonService, and every user
 * query except the production-unit lookup keeps only rows with ENABLE_STATUS 0. The two lookups
 * that take a ref message write to it only when nothing matches and leave it as passed otherwise.
 * The subtree lookup first collects department IDs level by level through PARENT_ID, then loads
 * users by that set.
 */
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.BaseData.Services.Services.FM
{
    /// <summary>
    /// 用户服务
    /// </summary>
    public class FMUserService : DomainServiceBase, IFMUserService
    {
        public T_FM_USER GetRoleUser(ref string msg, string roleName)
        {
            // Picks the first match of an unordered query, so when several users hold the role the
            // choice is not fixed. When none match, the result is null.
            var user = CommonService.GetEntities<T_FM_USER>(t => t.ENABLE_STATUS == 0 && t.Nav_ApproveRole.NAME == roleName, null, false).FirstOrDefault();
            if (user == null)
                msg = "未找到审批角色为【" + roleName + "】的用户";
            return user;
        }

        public List<T_FM_USER> GetDepPostUser(ref string msg, Guid departmentId, Guid postId)
        {
            var users = CommonService.GetEntities<T_FM_USER>(t => t.ENABLE_STATUS == 0 && t.DEPARTMENT_ID == departmentId && t.Nav_Person.POST_ID == postId, null, false).ToList();
            if (!users.Any())
                msg = "部门中没有该岗位的用户";
            return users;
        }

        /// <summary>
        /// 用户所在部门的生产单元（部门未设时为空）
        /// </summary>
        public List<int> GetMineType(Guid? userId)
        {
            // Without a userId the session user is used. With no session the ID is null, no row
            // matches, and the list is empty.
            var id = userId ?? NORNEZA.Infrastructure.Api.AppContext.CurrentSession?.UserID;
            var user = CommonService.GetEntity<T_FM_USER>(t => t.ID == id, null, "Nav_Department");
            var mineType = user?.Nav_Department?.MineType;
            return mineType.HasValue ? new List<int> { mineType.Value } : new List<int>();
        }

        /// <summary>
        /// 部门及其下级部门的在用人员
        /// </summary>
        public List<T_FM_USER> GetDownUser(Guid departmentId, params string[] includes)
        {
            var ids = new List<Guid> { departmentId };
            var level = new List<Guid> { departmentId };
            while (level.Count > 0)
            {
                // Each round loads the children of the last level and drops IDs already gathered,
                // which also ends the loop on a PARENT_ID cycle. For example, A with children B
                // and C and D under B gives [B, C], then [D], then an empty level.
                level = CommonService.GetEntities<T_FM_DEPARTMENT>(t => t.PARENT_ID.HasValue && level.Contains(t.PARENT_ID.Value), null, false).Select(t => t.ID).Where(t => !ids.Contains(t)).ToList();
                ids.AddRange(level);
            }
            return CommonService.GetEntities<T_FM_USER>(t => t.ENABLE_STATUS == 0 && t.DEPARTMENT_ID.HasValue && ids.Contains(t.DEPARTMENT_ID.Value), null, false, includes ?? new string[0])
                .OrderBy(t => t.DEPARTMENT_ID).ToList();
        }

        /// <summary>
        /// 部门本级的在用人员及直属下级部门的负责人
        /// </summary>
        public List<T_FM_USER> GetUserContentNextHead(Guid departmentId)
        {
            // Heads come from direct child departments only, and a head is included even when that
            // user belongs to another department.
            var heads = CommonService.GetEntities<T_FM_DEPARTMENT>(t => t.PARENT_ID == departmentId && t.CHARGE_USER_ID.HasValue, null, false)
                .Select(t => t.CHARGE_USER_ID.Value).ToList();
            return CommonService.GetEntities<T_FM_USER>(t => t.ENABLE_STATUS == 0 && (t.DEPARTMENT_ID == departmentId || heads.Contains(t.ID)), null, false, "Nav_Department", "Nav_Person.Nav_Post")
                .OrderBy(t => t.DEPARTMENT_ID).ToList();
        }
    }
}
