/*
 * Completes approvals. CallBack first tries to run the controller action whose route matches the
 * callback name, passing the data id. If no such action can be invoked, it marks the data's latest
 * approval as finished and moves the matching business record to its approved state. GetApproject
 * handles one approver's decision: it closes that user's open task, then either rejects at once or
 * registers Pass to run just before the caller's commit, where the next node becomes current and
 * gets tasks. A per-flow set of running callback keys keeps a callback from invoking itself again.
 * Only CallBack commits; the other methods queue their changes.
 */
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.EF;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Entities.CM;
using NORNEZA.MS.Domain.Entities.FO;
using NORNEZA.MS.Domain.Entities.SE;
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


        /// <summary>
        /// Latest approval of a data record by CREATE_TIME, with its details loaded; null when the
        /// record has none. It is shared by CallBack, GetApproject and RejectContent.
        /// </summary>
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
            // The stored approval's DATA_ID is preferred; the passed entity's DATA_ID is used only
            // when no approval with this ID exists.
            var approveId = entity.ID;
            var approve = CommonService.GetEntity<T_PF_APPROVE>(t => t.ID == approveId, null);
            return CallBack(callBackName, (approve?.DATA_ID ?? entity.DATA_ID).ToString());
        }

        /// <summary>
        /// Returns the invoked action's result when one ran. Otherwise it finishes the latest
        /// approval here, returning false only when the data has no approval.
        /// </summary>
        public bool CallBack(string callBackName, string id)
        {
            // Slashes are trimmed so "/FO/X/BackUpdate/" and "FO/X/BackUpdate" give the same key,
            // which is used both for routing and for the FinishRecord switch. A null name gives an
            // empty key, which skips invocation.
            var key = (callBackName ?? string.Empty).Trim('/');
            // Path of the current request; for example "/api/FO/FOJobEventRecord/BackUpdate"
            // becomes "api/FO/FOJobEventRecord/BackUpdate". It is null outside a request.
            var current = NORNEZA.Infrastructure.Api.HttpContext.Current?.Request.Path.Value?.Trim('/');
            // The set is created on first use in an async flow and is kept per flow, so separate
            // requests do not share keys.
            var set = running.Value ?? (running.Value = new HashSet<string>(StringComparer.OrdinalIgnoreCase));
            // Invocation is skipped when the key is empty, is already running in this flow, or is
            // the very action serving the current request. The last two would otherwise make the
            // action call itself again.
            if (key.Length > 0 && !set.Contains(key) && !string.Equals(current, "api/" + key, StringComparison.OrdinalIgnoreCase))
            {
                // Marked before invoking so that a nested CallBack with the same key falls through
                // to the direct update. The finally block removes the key even if the action
                // throws.
                set.Add(key);
                try
                {
                    var result = InvokeAction(key, id);
                    // A null result means no invocable action was found, so execution continues to
                    // the update below.
                    if (result.HasValue)
                        return result.Value;
                }
                finally
                {
                    set.Remove(key);
                }
            }
            // Guid.Parse throws on an id that is not a GUID.
            var approve = LastApprove(Guid.Parse(id));
            if (approve == null)
                return false;
            // Only the approval header status changes here; its detail nodes are left as they are.
            approve.APPROVE_STATUS = (int)ApproveStatus.审批完毕;
            CommonService.UpdateEntityNoCommit(approve);
            // A key with no case in FinishRecord only finishes the approval record.
            FinishRecord(key, approve.DATA_ID);
            // One commit saves the approval together with any record changes queued by
            // FinishRecord.
            CommonService.Commit();
            return true;
        }

        /// <summary>
        /// 审批完毕：回调接口对应的单据进入审批通过后的状态
        /// </summary>
        private void FinishRecord(string key, Guid dataId)
        {
            // Keys match exactly and case-sensitively after trimming, and a key that is not listed
            // leaves business records untouched. Each case looks the record up by dataId, and
            // Finish skips it when it is not found.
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
                case "HM/HMCrucialTaskAnalysis/BackUpdate":
                    Finish(CommonService.GetEntity<T_HM_CRUCIAL_TASK_ANALYSIS>(t => t.ID == dataId, null), t => t.IS_PUBLISH = FOPreMeetingStatusEnum.Finish);
                    break;
                case "HM/HMHazardTask/PersonalApprove":
                    // 审批完成：待各人签到，最后一人签到时任务完成
                    Finish(CommonService.GetEntity<T_HM_HAZARD_TASK>(t => t.ID == dataId, null), t => t.STATUS = FOPreMeetingStatusEnum.已审批);
                    break;
                case "HM/HMHazardRecord/PersonalApprove":
                    Finish(CommonService.GetEntity<T_HM_HAZARD_RECORD>(t => t.ID == dataId, null), t => t.STATUS = FOPreMeetingStatusEnum.Finish);
                    break;
                case "HM/HMEvaluationPlan/PersonalApprove":
                    Finish(CommonService.GetEntity<T_HM_EVALUATION_PLAN>(t => t.ID == dataId, null), t => t.STATUS = FOPreMeetingStatusEnum.Finish);
                    break;
                case "HM/HMEvaluateResult/PersonalApprove2":
                    // 危害评价结果生效：不是"合格"的危害写入危害库（同 PersonalApprove1 对风险）
                    var result = CommonService.GetEntity<T_HM_EVALUATE_RESULT>(t => t.ID == dataId, null, "Nav_Hazards");
                    Finish(result, t => t.STATUS = FOPreMeetingStatusEnum.ENABLED);
                    // Only hazards whose MODIFY_TYPE is not QUALIFIED are written to the hazard
                    // library.
                    foreach (var hazard in result?.Nav_Hazards?.Where(t => t.MODIFY_TYPE != HMModifyEnum.QUALIFIED) ?? Enumerable.Empty<T_HM_EVALUATE_RESULT_HAZARD>())
                    {
                        var known = hazard.EVALUATE_HAZARD_ID;
                        // An existing library entry is updated in place; otherwise a new one is
                        // created in the result's organization. The result is non-null here
                        // because a null result yields no hazards.
                        var stored = CommonService.GetEntity<T_HM_EVALUATE_HAZARD>(t => t.ID == known, null) ?? new T_HM_EVALUATE_HAZARD { ORG_ID = result.ORG_ID };
                        stored.AREA_ID = hazard.AREA_ID;
                        stored.IDENTIFYING_ID = hazard.IDENTIFYING_ID;
                        stored.OCCUPATIONALRISK_ID = hazard.OCCUPATIONALRISK_ID;
                        // Writes the stored entry's ID back onto the result line; the lookup above
                        // finds the entry by this ID.
                        hazard.EVALUATE_HAZARD_ID = stored.ID;
                        // Both changes are queued for the commit in CallBack.
                        CommonService.UpdateEntityNoCommit(stored);
                        CommonService.UpdateEntityNoCommit(hazard);
                    }
                    break;
                case "CM/CMDrillPlan/DrillPlanEnd":
                    Finish(CommonService.GetEntity<T_CM_DRILL_PLAN>(t => t.ID == dataId, null), t => t.STATUS = PFStandardStatus.Archived);
                    break;
                case "CM/CMDrillPlan/DrillRecordEnd":
                    Finish(CommonService.GetEntity<T_CM_DRILL_RECORD>(t => t.ID == dataId, null), t => t.STATUS = PFStandardStatus.Archived);
                    break;
                case "CM/CMRspEstimate/EstimateBack":
                    Finish(CommonService.GetEntity<T_CM_RSP_ESTIMATE>(t => t.ID == dataId, null), t => t.STATUS = PFStandardStatus.Archived);
                    break;
                case "SE/SEDepTrainPlan/departmentTrainPlanAgree":
                    // 已审核生效，同年度培训计划
                    Finish(CommonService.GetEntity<T_SE_DEP_TRAIN_PLAN>(t => t.ID == dataId, null), t => t.STATUS = PFStandardStatus.Archived);
                    break;
                case "FO/FOCrucialLicenseJob/BackUpdate":
                // BackUpdate and BackUpdateNew lead to the same completion.
                case "FO/FOCrucialLicenseJob/BackUpdateNew":
                    // 作业票审批完毕：作业进行中，作业人员在岗（同 ApproveAllow 的最后一步）
                    Finish(CommonService.GetEntity<T_FO_CRUCIAL_LICENSE_JOB>(t => t.ID == dataId, null), t => t.IS_PUBLISH = (int)BpjsEnum.ONGOING);
                    // Every person on the job is set OnDuty, not only those named on the approval.
                    foreach (var person in CommonService.GetEntities<T_FO_CRUCIAL_LICENSE_PERSON>(t => t.CRUCIAL_LICENSE_JOB_ID == dataId, null, false))
                        Finish(person, t => t.DEAL_STATUS = FOUserShiftStatusEnum.OnDuty);
                    break;
                case "FO/FOCrucialLicenseJobOutsource/BackUpdate":
                case "FO/FOCrucialLicenseJobOutsource/BackUpdateNew":
                    Finish(CommonService.GetEntity<T_FO_CRUCIAL_LICENSE_JOB_OUTSOURCE>(t => t.ID == dataId, null), t => t.IS_PUBLISH = (int)BpjsEnum.ONGOING);
                    foreach (var person in CommonService.GetEntities<T_FO_CRUCIAL_LICENSE_OUTSOURCE_PERSON>(t => t.CRUCIAL_LICENSE_JOB_ID == dataId, null, false))
                        Finish(person, t => t.DEAL_STATUS = FOUserShiftStatusEnum.OnDuty);
                    break;
                case "FO/FOJobEventRecord/BackUpdate":
                case "FO/FOJobEventRecord/BackUpdateNew":
                    // 作业活动记录审批完毕（同无人确认时的发布）
                    Finish(CommonService.GetEntity<T_FO_JOB_EVENT_RECORD>(t => t.ID == dataId, null), t => t.FORM_STATUS = 2);
                    break;
            }
        }

        /// <summary>
        /// A missing record is skipped without error. Otherwise the status setter runs and the
        /// update is queued for the caller's commit.
        /// </summary>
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
            // With no current HTTP context there are no request services, so no action can be
            // found and the caller falls back.
            var services = NORNEZA.Infrastructure.Api.HttpContext.Current?.RequestServices;
            if (services == null)
                return null;
            var template = "api/" + key;
            // Searches all controller actions for an attribute route equal to "api/" + key,
            // ignoring case; key "FO/FOJobEventRecord/BackUpdate" matches the template
            // "api/FO/FOJobEventRecord/BackUpdate". The first match wins.
            var action = services.GetRequiredService<IActionDescriptorCollectionProvider>().ActionDescriptors.Items
                .OfType<ControllerActionDescriptor>()
                .FirstOrDefault(a => string.Equals(a.AttributeRouteInfo?.Template, template, StringComparison.OrdinalIgnoreCase));
            var parameter = action?.MethodInfo.GetParameters();
            // Only actions with exactly one parameter are invoked; no match or any other parameter
            // count returns null.
            if (parameter == null || parameter.Length != 1)
                return null;
            object argument = dataId;
            // A Guid parameter gets the parsed id, and an id that cannot be parsed returns false
            // instead of falling back. A string parameter receives the id unchanged, and any other
            // parameter type returns null.
            if (parameter[0].ParameterType == typeof(Guid))
            {
                if (!Guid.TryParse(dataId, out var id))
                    return false;
                argument = id;
            }
            else if (parameter[0].ParameterType != typeof(string))
                return null;
            // The controller is built from the request's service provider so its constructor
            // dependencies resolve. The method is then called by reflection, outside the MVC
            // filter and model-binding pipeline.
            var controller = ActivatorUtilities.CreateInstance(services, action.ControllerTypeInfo.AsType());
            // A bool is returned as is, and a JsonActionResult<bool> counts only when it is
            // successful and its Data is true. Any other return value, including null or a Task,
            // counts as false. An exception thrown by the action surfaces as
            // TargetInvocationException.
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


        /// <summary>
        /// model carries the caller's submitted node. approve, details and task are replaced with
        /// what is loaded here, and msg receives the approval's PARAM on success.
        /// </summary>
        public bool GetApproject(T_PF_APPROVE model, ref T_PF_APPROVE approve, ref List<T_PF_APPROVE_DETAIL> details, ref T_FM_NOTIFICATION_TASK task, ref string msg)
        {
            var approveId = model.ID;
            // Looked up by ID first; if none is found and model carries a DATA_ID, the data's
            // latest approval is used.
            approve = CommonService.GetEntity<T_PF_APPROVE>(t => t.ID == approveId, null, "Nav_ApproveDetails")
                ?? (model.DATA_ID != Guid.Empty ? LastApprove(model.DATA_ID) : null);
            if (approve == null)
            {
                // Returns false with msg set; details and task keep the values the caller passed
                // in.
                msg = "审批不存在";
                return false;
            }
            // A missing session gives a null userId, so no detail matches by user and no task is
            // found.
            var userId = AppContext.CurrentSession?.UserID;
            // Ordered by NUM so the fallback below picks the lowest-numbered current node.
            details = approve.Nav_ApproveDetails?.OrderBy(t => t.NUM).ToList() ?? new List<T_PF_APPROVE_DETAIL>();
            // Prefers the current node assigned to this user, so with two parallel approvers on
            // NUM 2 each completes their own node. Otherwise the first current node is taken.
            var current = details.FirstOrDefault(t => t.IS_CURRENT && t.APPROVE_USER_ID == userId) ?? details.FirstOrDefault(t => t.IS_CURRENT);
            // The opinion comes from the submitted CurrentNode, else from the first submitted
            // detail that has text; null keeps the stored text.
            var context = model.CurrentNode?.CONTEXT ?? model.Nav_ApproveDetails?.FirstOrDefault(t => !string.IsNullOrEmpty(t.CONTEXT))?.CONTEXT;
            // 提交的当前节点为"已完成"时是审批通过，否则为驳回
            var pass = model.CurrentNode?.NODE_APPROVE_STATUS == (int)ApproveNodeStatus.已完成;
            var approveKey = approve.ID;
            // Only this user's still-open task for this approval is closed; other approvers' tasks
            // stay open.
            task = CommonService.GetEntity<T_FM_NOTIFICATION_TASK>(t => t.SOURCE_DATA_ID == approveKey && t.USER_ID == userId && t.NOTICE_STATUS == (int)FMNoticeStatusEnum.未办理, null);
            if (task != null)
            {
                task.NOTICE_STATUS = (int)FMNoticeStatusEnum.已完成;
                task.TASK_DT = DateTime.Now;
                CommonService.UpdateEntityNoCommit(task);
            }
            if (pass)
            {
                // 通过：调用方先按审批的现状处理（如指定下一节点的审批人），流转在调用方提交时进行
                var (found, steps) = (approve, details);
                // Pass is deferred to BeforeCommit so the caller can still change the approval and
                // its details, such as assigning the next node's approver, and the flow uses that
                // state. The locals are needed because ref parameters cannot be captured by a
                // lambda.
                CommonService.BeforeCommit(() => Pass(found, steps, current, context));
            }
            else
            {
                // On rejection the current node is marked rejected and released, and the whole
                // approval becomes rejected at once. No next node is activated and no tasks are
                // created; with no current node only the header changes.
                if (current != null)
                {
                    current.NODE_APPROVE_STATUS = (int)ApproveNodeStatus.驳回;
                    current.CONTEXT = context ?? current.CONTEXT;
                    current.IS_CURRENT = false;
                }
                approve.APPROVE_STATUS = (int)ApproveStatus.驳回;
                CommonService.UpdateEntityNoCommit(approve);
                // Every detail is queued for update, not only the changed one.
                foreach (var detail in details)
                    CommonService.UpdateEntityNoCommit(detail);
            }
            // PARAM is handed back to the caller after both a pass and a rejection.
            msg = approve.PARAM;
            return true;
        }

        /// <summary>
        /// 审批通过的流转：当前节点完成；同一节点无人未审时，下一节点（有审批人的未完成节点中编号最小者）成为当前并给其审批人待办，没有下一节点则审批完毕
        /// </summary>
        private void Pass(T_PF_APPROVE approve, List<T_PF_APPROVE_DETAIL> details, T_PF_APPROVE_DETAIL current, string context)
        {
            // Nothing moves when no current node was found for the submitting user.
            if (current == null)
                return;
            current.NODE_APPROVE_STATUS = (int)ApproveNodeStatus.已完成;
            current.NODE_APPROVE_TIME = DateTime.Now;
            current.CONTEXT = context ?? current.CONTEXT;
            current.IS_CURRENT = false;
            // Open nodes are the other details at or after the current NUM that have an approver
            // and are still unfinished; nodes without an approver are passed over.
            var open = details.Where(t => t != current && t.NUM >= current.NUM && t.APPROVE_USER_ID != null && t.NODE_APPROVE_STATUS == (int)ApproveNodeStatus.未完成).ToList();
            // If a node with the same NUM is still open, parallel approval continues and nothing
            // new activates. Otherwise every open node with the smallest NUM becomes current. For
            // example, after NUM 1 finishes with open nodes NUM 3, 3 and 5, both NUM 3 nodes
            // activate.
            var next = open.Any(t => t.NUM == current.NUM) ? new List<T_PF_APPROVE_DETAIL>() : open.Where(t => t.NUM == open.Min(x => x.NUM)).ToList();
            // The approval finishes only when no open node remains at all.
            if (!open.Any())
                approve.APPROVE_STATUS = (int)ApproveStatus.审批完毕;
            // The notification service is resolved through the service locator, not injected.
            var notices = ServiceLocator.Instance.GetService<IFMNotificationTaskService>();
            foreach (var step in next)
            {
                step.IS_CURRENT = true;
                var user = CommonService.GetEntity<T_FM_USER>(t => t.ID == step.APPROVE_USER_ID, null);
                // One task, code PF119, is created for each activated approver. It is due at the
                // end of the next day: activated on day D gives D+1 23:59:59. APPROVE_USER_ID is
                // non-null here because open excludes nodes without an approver.
                CommonService.AddEntityNoCommit(notices.InsertUserNoticeTaskModel(approve.NAME, approve.ID, approve.ORG_ID, step.APPROVE_USER_ID.Value, user?.NAME,
                    DateTime.Now, DateTime.Now.Date.AddDays(2).AddSeconds(-1), 1, "PF119"));
            }
            CommonService.UpdateEntityNoCommit(approve);
            // The finished node is queued together with the newly current ones.
            foreach (var step in next.Append(current))
                CommonService.UpdateEntityNoCommit(step);
        }


        /// <summary>
        /// Returns the opinion of the highest-numbered rejected node on the data's latest approval.
        /// It is null when the data has no approval or the approval has no rejected node.
        /// </summary>
        public string RejectContent(Guid dataId)
            => LastApprove(dataId)?.Nav_ApproveDetails?.Where(t => t.NODE_APPROVE_STATUS == (int)ApproveStatus.驳回).OrderByDescending(t => t.NUM).FirstOrDefault()?.CONTEXT;
    }
}
