/*
 * Department queries: one collects every department ID under the given parents, breadth-first, and
 * the other lists an organization's non-deleted departments as an already completed task.
 */
using System.Threading.Tasks;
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
        /// <summary>
        /// Fills the caller's departmentIds list in place, so it must not be null. Each dequeued ID
        /// is added once, and its children found by PARENT_ID are queued only if they are not yet
        /// in the list, which also stops loops. For example, parents [A] with A→B→C gives [A, B,
        /// C].
        /// </summary>
        public void GetDepartmentIds(Guid orgId, List<Guid> parentIds, ref List<Guid> departmentIds)
        {
            var departments = CommonService.GetEntities<T_FM_DEPARTMENT>(null, new BaseFilter(orgId), false).ToList();
            var result = departmentIds;
            var queue = new Queue<Guid>(parentIds ?? new List<Guid>());
            while (queue.Count > 0)
            {
                var id = queue.Dequeue();
                if (!result.Contains(id))
                    result.Add(id);
                foreach (var child in departments.Where(t => t.PARENT_ID == id && !result.Contains(t.ID)))
                    queue.Enqueue(child.ID);
            }
        }

        public Task<List<T_FM_DEPARTMENT>> GetDepartmentListAsync(KeywordFilter filter)
            => Task.FromResult(CommonService.GetEntities<T_FM_DEPARTMENT>(t => !t.IS_DELETED, new BaseFilter(filter?.OrgId), false).ToList());

        private readonly ICommonService commonService;


        public FMDepartmentService(ICommonService commonService)
        {
            this.commonService = commonService;
        }
    }
}
