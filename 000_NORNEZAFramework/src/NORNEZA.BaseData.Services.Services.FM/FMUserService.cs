using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.BaseData.Services.Services.FM
{
    /// <summary>
    /// 用户服务
    /// </summary>
    public class FMUserService : DomainServiceBase, IFMUserService
    {
        /// <summary>
        /// 用户所在部门的生产单元（部门未设时为空）
        /// </summary>
        public List<int> GetMineType(Guid? userId)
        {
            var id = userId ?? NORNEZA.Infrastructure.Api.AppContext.CurrentSession?.UserID;
            var user = CommonService.GetEntity<T_FM_USER>(t => t.ID == id, new BaseFilter { IgnoreOrgRule = true }, "Nav_Department");
            var mineType = user?.Nav_Department?.MineType;
            return mineType.HasValue ? new List<int> { mineType.Value } : new List<int>();
        }
    }
}
