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
        /// <summary>
        /// 逐级取下级部门加入 result
        /// </summary>
        public void GetDepartmentIds(Guid orgId, List<Guid> departmentIds, ref List<Guid> result)
        {
            var parents = departmentIds.ToList();
            var children = CommonService.GetEntities<T_FM_DEPARTMENT>(t => t.PARENT_ID != null && parents.Contains(t.PARENT_ID.Value), new BaseFilter(orgId), false)
                .Select(t => t.ID).Where(t => !parents.Contains(t)).ToList();
            var known = result;
            var added = children.Where(t => !known.Contains(t)).ToList();
            result.AddRange(added);
            if (added.Any())
                GetDepartmentIds(orgId, added, ref result);
        }
    }
}
