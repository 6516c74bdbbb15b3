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
            var id = userId ?? NORNEZA.Infrastructure.Api.AppContext.CurrentSession?.UserID;
            var user = CommonService.GetEntity<T_FM_USER>(t => t.ID == id, null, "Nav_Department");
            var mineType = user?.Nav_Department?.MineType;
            return mineType.HasValue ? new List<int> { mineType.Value } : new List<int>();
        }
    }
}
