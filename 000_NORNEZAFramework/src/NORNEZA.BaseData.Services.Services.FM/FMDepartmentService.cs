using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.BaseData.Services.Services.FM
{
    /// <summary>
    /// 部门服务
    /// </summary>
    public class FMDepartmentService : DomainServiceBase, IFMDepartmentService
    {
        public void GetDepartmentIds(Guid orgId, List<Guid> departmentIds, ref List<Guid> allDepartmentIds)
        {
            var common = ServiceLocator.Instance.GetService<ICommonService>();
            var all = allDepartmentIds;
            var parents = departmentIds.Distinct().ToList();
            while (parents.Any())
            {
                var current = parents;
                var children = common.GetEntities<T_FM_DEPARTMENT>(t => t.PARENT_ID != null && current.Contains(t.PARENT_ID.Value), new BaseFilter(orgId), false)
                    .Select(t => t.ID).ToList();
                parents = children.Where(t => !all.Contains(t)).Distinct().ToList();
                all.AddRange(parents);
            }
        }
    }
}
