using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.Infrastructure.Api;

namespace NORNEZA.BaseData.Services.Services.FM
{
    /// <summary>
    /// 部门服务
    /// </summary>
    public class FMDepartmentService : DomainServiceBase, IFMDepartmentService
    {
        private readonly ICommonService commonService;

        public FMDepartmentService(ICommonService commonService)
        {
            this.commonService = commonService;
        }

        /// <summary>
        /// 逐层取下级部门，已在 departmentIds 中的不再加入
        /// </summary>
        public void GetDepartmentIds(Guid orgId, List<Guid> parentIds, ref List<Guid> departmentIds)
        {
            var all = commonService.GetEntities<T_FM_DEPARTMENT>(t => t.PARENT_ID != null, new BaseFilter(orgId), false).ToList();
            var known = new HashSet<Guid>(departmentIds);
            var level = parentIds.ToList();
            while (level.Any())
            {
                var children = all.Where(t => level.Contains(t.PARENT_ID.Value) && known.Add(t.ID)).Select(t => t.ID).ToList();
                departmentIds.AddRange(children);
                level = children;
            }
        }
    }
}
