using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.IServices
{
    /// <summary>
    /// 审批回调服务
    /// 审批流回调服务
    /// </summary>
    public interface IPFApproveCallBackService : IDomainService
    {
        /// <summary>
        /// 审批完毕的回调：callBackName 的审批（数据 id）置为审批完毕
        /// </summary>
        bool CallBack(string callBackName, string id);

        /// <summary>
        /// 审批完毕的回调：审批记录由调用方给出（按其主键取其业务数据，没有时用给出的业务数据）
        /// </summary>
        bool CallBackNew(string callBackName, T_PF_APPROVE entity, bool isFinish);


        /// <summary>
        /// 审批处理：取审批、其明细与参数（PARAM），完成当前用户的审批待办；提交的 CurrentNode 为已完成时通过（调用方提交时当前节点完成，
        /// 下一节点成为当前并有待办，或审批完毕），否则驳回当前节点与审批。不提交：由调用方的 UnifiedCommit 一并保存
        /// </summary>
        bool GetApproject(T_PF_APPROVE model, ref T_PF_APPROVE approve, ref List<T_PF_APPROVE_DETAIL> details, ref T_FM_NOTIFICATION_TASK task, ref string msg);


        /// <summary>
        /// 数据最近一次审批的驳回意见
        /// </summary>
        string RejectContent(Guid dataId);
    }
}
