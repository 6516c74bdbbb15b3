using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.IServices.FM
{
    /// <summary>
    /// 流程审批服务
    /// </summary>
    public interface IFMFlowPermitService : IDomainService
    {
        /// <summary>
        /// 发起审批：按审批模板 approveTempCode（与 param 对应的层级）生成审批单与节点，通知首个节点，
        /// 完成待办 taskId，与 action 的变更一同提交。模板不存在或无需审批时只执行 action 并提交。
        /// </summary>
        bool InsertApprove(string code, string approveTempCode, string param, Guid dataId, string formCode, Guid? taskId, bool isNeedApprove, Action action,
            Guid? departmentId = null, Guid? recordedBy = null, List<Guid> userIds = null, Guid? orgId = null, string title = null,
            string sourceFormCode = null, Guid? taskUserId = null, string remark = "", FMTASKTYPE taskType = FMTASKTYPE.FinishTask);
    }
}
