using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.IServices
{
    /// <summary>
    /// 审批流回调服务
    /// </summary>
    public interface IPFApproveCallBackService : IDomainService
    {
        /// <summary>
        /// 审批完毕后执行回调接口 callBackInterface 的业务，id 为审批单
        /// </summary>
        bool CallBack(string callBackInterface, string id);

        /// <summary>
        /// 最近一次驳回的意见
        /// </summary>
        string RejectContent(Guid dataId);

        /// <summary>
        /// 驳回：取审批单、置驳回，当前节点记下意见，完成审批人的待办（未保存）
        /// </summary>
        bool GetApproject(T_PF_APPROVE model, ref T_PF_APPROVE modelApp, ref List<T_PF_APPROVE_DETAIL> listAppDetail, ref T_FM_NOTIFICATION_TASK taskFinish, ref string rejectContext);
    }
}
