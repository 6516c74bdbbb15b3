using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.EF;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using AppContext = NORNEZA.Infrastructure.Api.AppContext;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.AspNetCore.Mvc.Infrastructure;
using Microsoft.Extensions.DependencyInjection;

namespace NORNEZA.BaseData.Services.DomainServices
{
    /// <summary>
    /// 审批回调服务
    /// </summary>
    public class PFApproveCallBackService : DomainServiceBase, IPFApproveCallBackService
    {
        private ICommonService Common => ServiceLocator.Instance.GetService<ICommonService>();


        private T_PF_APPROVE LastApprove(Guid dataId)
            => Common.GetEntities<T_PF_APPROVE>(t => t.DATA_ID == dataId, null, false, "Nav_ApproveDetails").OrderByDescending(t => t.CREATE_TIME).FirstOrDefault();


        public bool CallBack(string callBackName, string id)
        {
            var approve = LastApprove(Guid.Parse(id));
            if (approve == null)
                throw new BusinessException("审批不存在：" + callBackName);
            approve.APPROVE_STATUS = (int)ApproveStatus.审批完毕;
            Common.UpdateEntityNoCommit(approve);
            Common.Commit();
            return true;
        }


        public bool CallBackNew(string callBackName, T_PF_APPROVE entity, bool isFinish)
        {
            var approveId = entity.ID;
            var approve = Common.GetEntity<T_PF_APPROVE>(t => t.ID == approveId, null);
            return CallBack(callBackName, (approve?.DATA_ID ?? entity.DATA_ID).ToString());
        }


        public bool GetApproject(T_PF_APPROVE model, ref T_PF_APPROVE approve, ref List<T_PF_APPROVE_DETAIL> details, ref T_FM_NOTIFICATION_TASK task, ref string msg)
        {
            var approveId = model.ID;
            approve = Common.GetEntity<T_PF_APPROVE>(t => t.ID == approveId, null, "Nav_ApproveDetails")
                ?? (model.DATA_ID != Guid.Empty ? LastApprove(model.DATA_ID) : null);
            if (approve == null)
            {
                msg = "审批不存在";
                return false;
            }
            var userId = AppContext.CurrentSession?.UserID;
            details = approve.Nav_ApproveDetails?.OrderBy(t => t.NUM).ToList() ?? new List<T_PF_APPROVE_DETAIL>();
            var current = details.FirstOrDefault(t => t.IS_CURRENT && t.APPROVE_USER_ID == userId) ?? details.FirstOrDefault(t => t.IS_CURRENT);
            var context = model.Nav_ApproveDetails?.FirstOrDefault(t => !string.IsNullOrEmpty(t.CONTEXT))?.CONTEXT;
            if (current != null)
            {
                current.NODE_APPROVE_STATUS = (int)ApproveStatus.驳回;
                current.CONTEXT = context ?? current.CONTEXT;
                current.IS_CURRENT = false;
            }
            approve.APPROVE_STATUS = (int)ApproveStatus.驳回;
            var approveKey = approve.ID;
            task = Common.GetEntity<T_FM_NOTIFICATION_TASK>(t => t.SOURCE_DATA_ID == approveKey && t.USER_ID == userId && t.NOTICE_STATUS == (int)FMNoticeStatusEnum.Pending, null);
            if (task != null)
            {
                task.NOTICE_STATUS = (int)FMNoticeStatusEnum.OverTask;
                task.TASK_DT = DateTime.Now;
            }
            msg = approve.NAME;
            return true;
        }


        public string RejectContent(Guid dataId)
            => LastApprove(dataId)?.Nav_ApproveDetails?.Where(t => t.NODE_APPROVE_STATUS == (int)ApproveStatus.驳回).OrderByDescending(t => t.NUM).FirstOrDefault()?.CONTEXT;
    }
}
