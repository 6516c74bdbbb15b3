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
        /// 发起审批：isPerformApprove 时按 formCode 的审批模板生成审批与审批人待办；完成当前待办（taskId），
        /// 执行 beginApproveAction，一并提交。无审批人时审批即完毕，随即执行表单的回调（模板的回调接口，无则表单控制器的回调动作）
        /// </summary>
        bool InsertApprove(string approveCode, string formCode, string param, Guid dataId, string reportFormCode, Guid? taskId, bool isPerformApprove, Action beginApproveAction,
            Guid? approveId = null, Guid? userId = null, string serialCode = null, string frontFormCode = null, string remark = null,
            string sourceFormCode = null, Guid? liableUserId = null, string title = null, FMTASKTYPE? sourceFormType = null, string showPrintUrlType = null);

        /// <summary>
        /// 审批之后：流程已结束（完成或不同意）时通知发起人结果
        /// </summary>
        void AfterPermit(string flowId, int permitStatus);
    }
}
