using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.EF;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.MS.Domain.Enums;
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


        private T_PF_APPROVE LastApprove(Guid dataId)
            => CommonService.GetEntities<T_PF_APPROVE>(t => t.DATA_ID == dataId, null, false, "Nav_ApproveDetails").OrderByDescending(t => t.CREATE_TIME).FirstOrDefault();


        /// <summary>
        /// 正在执行的回调接口（防止接口内再次回调自身）
        /// </summary>
        private static readonly System.Threading.AsyncLocal<HashSet<string>> running = new System.Threading.AsyncLocal<HashSet<string>>();

        /// <summary>
        /// 执行回调：回调接口是程序中某个动作的路由（去掉 "api/"），如 "FO/FOJobEventRecord/BackUpdate"，以数据 id 调用该动作；
        /// 在该动作之内（或接口不存在时）回调即完成该数据最近的审批
        /// </summary>
        public bool CallBackNew(string callBackName, T_PF_APPROVE entity, bool isFinish)
        {
            var approveId = entity.ID;
            var approve = CommonService.GetEntity<T_PF_APPROVE>(t => t.ID == approveId, null);
            return CallBack(callBackName, (approve?.DATA_ID ?? entity.DATA_ID).ToString());
        }

        public bool CallBack(string callBackName, string id)
        {
            var key = (callBackName ?? string.Empty).Trim('/');
            var current = NORNEZA.Infrastructure.Api.HttpContext.Current?.Request.Path.Value?.Trim('/');
            var set = running.Value ?? (running.Value = new HashSet<string>(StringComparer.OrdinalIgnoreCase));
            if (key.Length > 0 && !set.Contains(key) && !string.Equals(current, "api/" + key, StringComparison.OrdinalIgnoreCase))
            {
                set.Add(key);
                try
                {
                    var result = InvokeAction(key, id);
                    if (result.HasValue)
                        return result.Value;
                }
                finally
                {
                    set.Remove(key);
                }
            }
            var approve = LastApprove(Guid.Parse(id));
            if (approve == null)
                return false;
            approve.APPROVE_STATUS = (int)ApproveStatus.审批完毕;
            CommonService.UpdateEntityNoCommit(approve);
            FinishRecord(key, approve.DATA_ID);
            CommonService.Commit();
            return true;
        }

        /// <summary>
        /// 审批完毕：回调接口对应的 HM 单据状态置为完成
        /// </summary>
        private void FinishRecord(string key, Guid dataId)
        {
            switch (key)
            {
                case "HM/HMJobtaskIdentify/BackUpdate":
                    Finish(CommonService.GetEntity<T_HM_JOBTASK_IDENTIFY>(t => t.ID == dataId, null), t => t.IS_PUBLISH = FOPreMeetingStatusEnum.Finish);
                    break;
                case "HM/HMLicenseAnalysis/BackUpdate":
                    Finish(CommonService.GetEntity<T_HM_LICENSE_ANALYSIS>(t => t.ID == dataId, null), t => t.IS_PUBLISH = FOPreMeetingStatusEnum.Finish);
                    break;
                case "HM/HMOperationTaskDistinguishAnalyze/BackUpdate":
                    Finish(CommonService.GetEntity<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE>(t => t.ID == dataId, null), t => t.IS_PUBLISH = FOPreMeetingStatusEnum.Finish);
                    break;
                case "HM/HMOrdinaryTaskAnalysis/BackUpdate":
                    Finish(CommonService.GetEntity<T_HM_ORDINARY_TASK_ANALYSIS>(t => t.ID == dataId, null), t => t.IS_PUBLISH = FOPreMeetingStatusEnum.Finish);
                    break;
                case "HM/HMRiskTask/PersonalApprove":
                    Finish(CommonService.GetEntity<T_HM_RISK_TASK>(t => t.ID == dataId, null), t => t.STATUS = FOPreMeetingStatusEnum.Finish);
                    break;
                case "HM/HMRiskRecord/PersonalApprove":
                    Finish(CommonService.GetEntity<T_HM_RISK_RECORD>(t => t.ID == dataId, null), t => t.STATUS = FOPreMeetingStatusEnum.Finish);
                    break;
                case "SC/SCMTMeeting/MeetingNoticeBack":
                    Finish(CommonService.GetEntity<NORNEZA.MS.Domain.Entities.SC.T_SC_MT_MEETING>(t => t.ID == dataId, null), t => t.STATUS = NORNEZA.BaseData.Domain.Enums.PF.PFStandardStatus.Audited);
                    break;
                case "SC/SCMtMeetingMinutes/MeetingMinutesBack":
                    Finish(CommonService.GetEntity<NORNEZA.MS.Domain.Entities.SC.T_SC_MT_MEETING_MINUTES>(t => t.ID == dataId, null), t => t.STATUS = NORNEZA.BaseData.Domain.Enums.PF.PFStandardStatus.Complete);
                    break;
                case "SC/SCStandardCreate/BackUpdate":
                    // 审批通过：制度入库；修订中的成为正常版本，废除的保持废除
                    Finish(CommonService.GetEntity<NORNEZA.MS.Domain.Entities.SC.T_SC_STANDARD_CREATE>(t => t.ID == dataId, null), t =>
                    {
                        t.STATUS = NORNEZA.MS.Domain.Enums.SCSystemEditStatus.Normal;
                        if (t.FILE_STATUS != NORNEZA.MS.Domain.Enums.SCSystemFileStatus.Abandon)
                            t.FILE_STATUS = NORNEZA.MS.Domain.Enums.SCSystemFileStatus.Normal;
                    });
                    break;
            }
        }

        private void Finish<T>(T entity, Action<T> setStatus) where T : MesEntityBase, new()
        {
            if (entity == null)
                return;
            setStatus(entity);
            CommonService.UpdateEntityNoCommit(entity);
        }

        /// <summary>
        /// 以数据 id 调用路由为 api/key 的动作；没有这样的动作时为 null
        /// </summary>
        private static bool? InvokeAction(string key, string dataId)
        {
            var services = NORNEZA.Infrastructure.Api.HttpContext.Current?.RequestServices;
            if (services == null)
                return null;
            var template = "api/" + key;
            var action = services.GetRequiredService<IActionDescriptorCollectionProvider>().ActionDescriptors.Items
                .OfType<ControllerActionDescriptor>()
                .FirstOrDefault(a => string.Equals(a.AttributeRouteInfo?.Template, template, StringComparison.OrdinalIgnoreCase));
            var parameter = action?.MethodInfo.GetParameters();
            if (parameter == null || parameter.Length != 1)
                return null;
            object argument = dataId;
            if (parameter[0].ParameterType == typeof(Guid))
            {
                if (!Guid.TryParse(dataId, out var id))
                    return false;
                argument = id;
            }
            else if (parameter[0].ParameterType != typeof(string))
                return null;
            var controller = ActivatorUtilities.CreateInstance(services, action.ControllerTypeInfo.AsType());
            switch (action.MethodInfo.Invoke(controller, new[] { argument }))
            {
                case bool done:
                    return done;
                case JsonActionResult<bool> json:
                    return json.IsSuccessful && json.Data;
                default:
                    return false;
            }
        }


        public bool GetApproject(T_PF_APPROVE model, ref T_PF_APPROVE approve, ref List<T_PF_APPROVE_DETAIL> details, ref T_FM_NOTIFICATION_TASK task, ref string msg)
        {
            var approveId = model.ID;
            approve = CommonService.GetEntity<T_PF_APPROVE>(t => t.ID == approveId, null, "Nav_ApproveDetails")
                ?? (model.DATA_ID != Guid.Empty ? LastApprove(model.DATA_ID) : null);
            if (approve == null)
            {
                msg = "审批不存在";
                return false;
            }
            var userId = AppContext.CurrentSession?.UserID;
            details = approve.Nav_ApproveDetails?.OrderBy(t => t.NUM).ToList() ?? new List<T_PF_APPROVE_DETAIL>();
            var current = details.FirstOrDefault(t => t.IS_CURRENT && t.APPROVE_USER_ID == userId) ?? details.FirstOrDefault(t => t.IS_CURRENT);
            var context = model.CurrentNode?.CONTEXT ?? model.Nav_ApproveDetails?.FirstOrDefault(t => !string.IsNullOrEmpty(t.CONTEXT))?.CONTEXT;
            // 提交的当前节点为"已完成"时是审批通过（当前节点完成，流转由调用方处理），否则为驳回
            var pass = model.CurrentNode?.NODE_APPROVE_STATUS == (int)ApproveNodeStatus.已完成;
            if (current != null)
            {
                current.NODE_APPROVE_STATUS = pass ? (int)ApproveNodeStatus.已完成 : (int)ApproveStatus.驳回;
                current.NODE_APPROVE_TIME = pass ? DateTime.Now : current.NODE_APPROVE_TIME;
                current.CONTEXT = context ?? current.CONTEXT;
                current.IS_CURRENT = false;
            }
            if (!pass)
                approve.APPROVE_STATUS = (int)ApproveStatus.驳回;
            var approveKey = approve.ID;
            task = CommonService.GetEntity<T_FM_NOTIFICATION_TASK>(t => t.SOURCE_DATA_ID == approveKey && t.USER_ID == userId && t.NOTICE_STATUS == (int)FMNoticeStatusEnum.未办理, null);
            if (task != null)
            {
                task.NOTICE_STATUS = (int)FMNoticeStatusEnum.已完成;
                task.TASK_DT = DateTime.Now;
            }
            // 即时保存：有的调用方随后再保存这些对象，有的不再保存
            CommonService.UpdateEntityNoCommit(approve);
            foreach (var detail in details)
                CommonService.UpdateEntityNoCommit(detail);
            if (task != null)
                CommonService.UpdateEntityNoCommit(task);
            CommonService.Commit();
            msg = approve.NAME;
            return true;
        }


        public string RejectContent(Guid dataId)
            => LastApprove(dataId)?.Nav_ApproveDetails?.Where(t => t.NODE_APPROVE_STATUS == (int)ApproveStatus.驳回).OrderByDescending(t => t.NUM).FirstOrDefault()?.CONTEXT;
    }
}
