using NORNEZA.MS.Domain.Enums;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.BaseData.Services.DomainServices
{
    /// <summary>
    /// 审批回调服务
    /// </summary>
    public class PFApproveCallBackService : DomainServiceBase, IPFApproveCallBackService
    {
        /// <summary>
        /// 审批完毕：单据（id）最近的审批置为审批完毕，回调接口对应单据的状态置为完成
        /// </summary>
        public bool CallBack(string callBackInterface, string id)
        {
            var dataId = Guid.Parse(id);
            var filter = new BaseFilter { IgnoreOrgRule = true };
            var approve = CommonService.GetEntities<T_PF_APPROVE>(t => t.DATA_ID == dataId, filter, false).OrderByDescending(t => t.CREATE_TIME).FirstOrDefault();
            if (approve == null)
                throw new Exception("审批不存在：" + callBackInterface);
            approve.APPROVE_STATUS = 1;
            CommonService.UpdateEntityNoCommit(approve);
            switch (callBackInterface)
            {
                case "HM/HMJobtaskIdentify/BackUpdate":
                    Finish(CommonService.GetEntity<T_HM_JOBTASK_IDENTIFY>(t => t.ID == dataId, filter), t => t.IS_PUBLISH = FOPreMeetingStatusEnum.Finish);
                    break;
                case "HM/HMLicenseAnalysis/BackUpdate":
                    Finish(CommonService.GetEntity<T_HM_LICENSE_ANALYSIS>(t => t.ID == dataId, filter), t => t.IS_PUBLISH = FOPreMeetingStatusEnum.Finish);
                    break;
                case "HM/HMOperationTaskDistinguishAnalyze/BackUpdate":
                    Finish(CommonService.GetEntity<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE>(t => t.ID == dataId, filter), t => t.IS_PUBLISH = FOPreMeetingStatusEnum.Finish);
                    break;
                case "HM/HMOrdinaryTaskAnalysis/BackUpdate":
                    Finish(CommonService.GetEntity<T_HM_ORDINARY_TASK_ANALYSIS>(t => t.ID == dataId, filter), t => t.IS_PUBLISH = FOPreMeetingStatusEnum.Finish);
                    break;
                case "HM/HMRiskTask/PersonalApprove":
                    Finish(CommonService.GetEntity<T_HM_RISK_TASK>(t => t.ID == dataId, filter), t => t.STATUS = FOPreMeetingStatusEnum.Finish);
                    break;
                case "HM/HMRiskRecord/PersonalApprove":
                    Finish(CommonService.GetEntity<T_HM_RISK_RECORD>(t => t.ID == dataId, filter), t => t.STATUS = FOPreMeetingStatusEnum.Finish);
                    break;
            }
            CommonService.Commit();
            return true;
        }

        private void Finish<T>(T entity, Action<T> setStatus) where T : MesEntityBase, new()
        {
            if (entity == null)
                throw new Exception("审批的单据不存在！");
            setStatus(entity);
            CommonService.UpdateEntityNoCommit(entity);
        }

        /// <summary>
        /// 单据最近一次驳回的节点意见
        /// </summary>
        public string RejectContent(Guid dataId)
        {
            var approve = CommonService.GetEntities<T_PF_APPROVE>(t => t.DATA_ID == dataId && t.APPROVE_STATUS == 2, new BaseFilter { IgnoreOrgRule = true }, false, "Nav_ApproveDetails")
                .OrderByDescending(t => t.MODIFY_TIME ?? t.CREATE_TIME).FirstOrDefault();
            return approve?.Nav_ApproveDetails?.Where(t => t.NODE_APPROVE_STATUS == 2).Select(t => t.CONTEXT).FirstOrDefault() ?? string.Empty;
        }

        /// <summary>
        /// 驳回：审批单置驳回，当前节点记下意见并结束，审批人的待办置已办
        /// </summary>
        public bool GetApproject(T_PF_APPROVE model, ref T_PF_APPROVE modelApp, ref List<T_PF_APPROVE_DETAIL> listAppDetail, ref T_FM_NOTIFICATION_TASK taskFinish, ref string rejectContext)
        {
            var approveId = model.ID;
            var approve = CommonService.GetEntity<T_PF_APPROVE>(t => t.ID == approveId, new BaseFilter { IgnoreOrgRule = true }, "Nav_ApproveDetails");
            if (approve == null || approve.APPROVE_STATUS != 0)
                return false;
            var details = approve.Nav_ApproveDetails?.ToList() ?? new List<T_PF_APPROVE_DETAIL>();
            var node = details.FirstOrDefault(t => t.IS_CURRENT);
            if (node == null)
                return false;
            var context = model.Nav_ApproveDetails?.FirstOrDefault(t => t.ID == node.ID)?.CONTEXT;
            node.IS_CURRENT = false;
            node.NODE_APPROVE_STATUS = 2;
            node.NODE_APPROVE_TIME = DateTime.Now;
            node.CONTEXT = context;
            approve.APPROVE_STATUS = 2;
            approve.Nav_ApproveDetails = null;
            details.ForEach(t => t.Nav_Approve = null);
            var userId = node.APPROVE_USER_ID;
            var task = CommonService.GetEntity<T_FM_NOTIFICATION_TASK>(t => t.SOURCE_DATA_ID == approveId && t.USER_ID == userId && t.NOTICE_STATUS == 0, new BaseFilter { IgnoreOrgRule = true });
            if (task != null)
            {
                task.TASK_DT = DateTime.Now;
                task.NOTICE_STATUS = 1;
            }
            modelApp = approve;
            listAppDetail = details;
            taskFinish = task;
            rejectContext = context;
            return true;
        }
    }
}
