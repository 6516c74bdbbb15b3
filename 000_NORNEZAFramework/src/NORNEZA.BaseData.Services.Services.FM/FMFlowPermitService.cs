/*
 * Creates approvals for submitted forms and sends completion notices for finished flow instances.
 * InsertApprove builds a T_PF_APPROVE from the form's template, adds one detail per template
 * approver and a to-do for the first approver, and finishes the caller's task. It stages all of
 * this, commits once, and then runs the form callback if no approver exists. AfterPermit sends the
 * creator of a finished flow a to-do. Services come from ServiceLocator, and the organization
 * comes from the current session.
 */
using NORNEZA.Infrastructure.Api;
using AppContext = NORNEZA.Infrastructure.Api.AppContext;
using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.BaseData.Services.Services.FM
{
    /// <summary>
    /// 流程审批服务
    /// </summary>
    public class FMFlowPermitService : DomainServiceBase, IFMFlowPermitService
    {
        /// <summary>
        /// 表单的审批回调接口（模板未给出时用）：表单编号 → 该表单控制器的回调动作
        /// </summary>
        private static readonly Dictionary<string, string> FormCallBacks = new Dictionary<string, string>
        {
            ["FO015"] = "FO/FOJobEventRecord/BackUpdate",
            ["HM043"] = "HM/HMEvaluationPlan/PersonalApprove",
            ["HM062"] = "HM/HMRiskTask/PersonalApprove",
            ["HM064"] = "HM/HMRiskRecord/PersonalApprove",
            ["HM087"] = "HM/HMOperationTaskDistinguishAnalyze/BackUpdate",
            ["HM100"] = "HM/HMHazardRecord/PersonalApprove",
            ["HM102"] = "HM/HMHazardTask/PersonalApprove",
            ["HM104"] = "HM/HMJobtaskIdentify/BackUpdate",
            ["HM107"] = "HM/HMLicenseAnalysis/BackUpdate",
            ["HM109"] = "HM/HMCrucialTaskAnalysis/BackUpdate",
            ["HM111"] = "HM/HMOrdinaryTaskAnalysis/BackUpdate",
            ["HM122"] = "HM/HMEvaluateResult/PersonalApprove1",
            ["HM123"] = "HM/HMEvaluateResult/PersonalApprove2",
            ["SC030"] = "SC/SCMtMeetingMinutes/MeetingMinutesBack",
            ["SC046"] = "SC/SCStandardCreate/BackUpdate",
            ["SC052"] = "SC/SCStandardCreate/BackUpdate",
            ["SE009"] = "SE/SEDepTrainPlan/departmentTrainPlanAgree",
            ["SE012"] = "SE/SEYearTrainPlan/yearTrainPlanAgree",
            ["CM002"] = "CM/CMDrillPlan/DrillPlanEnd",
            ["CM023"] = "CM/CMRspEstimate/EstimateBack",
            ["CM034"] = "CM/CMDrillPlan/DrillRecordEnd",
        };

        /// <summary>
        /// Returns true on every path that does not throw. When isPerformApprove is false, only the
        /// task finishing, beginApproveAction and the commit run. beginApproveAction runs before
        /// Commit, so whatever it stages is saved in the same commit as the approval.
        /// </summary>
        public bool InsertApprove(string approveCode, string formCode, string param, Guid dataId, string reportFormCode, Guid? taskId, bool isPerformApprove, Action beginApproveAction,
            Guid? approveId = null, Guid? userId = null, string serialCode = null, string frontFormCode = null, string remark = null,
            string sourceFormCode = null, Guid? liableUserId = null, string title = null, FMTASKTYPE? sourceFormType = null, string showPrintUrlType = null)
        {
            var common = ServiceLocator.Instance.GetService<ICommonService>();
            var notices = ServiceLocator.Instance.GetService<IFMNotificationTaskService>();
            var orgId = AppContext.CurrentSession?.OrgId;
            // 保存并提交时才生成审批；否则只保存
            T_PF_APPROVE approve = null;
            if (isPerformApprove)
            {
                approve = new T_PF_APPROVE
                {
                    ID = approveId ?? Guid.NewGuid(),
                    ORG_ID = orgId,
                    CODE = approveCode,
                    NAME = title,
                    APPROVE_CODE = formCode,
                    DATA_ID = dataId,
                    TABLE_CODE = reportFormCode,
                    REMARK = remark,
                    PARAM = param,
                };
                // The template is looked up by formCode in the session organization. Without a
                // template there are no approvers and APPROVE_TEMP_ID stays null.
                var temp = common.GetEntity<T_PF_APPROVE_TEMP>(t => t.CODE == formCode, new BaseFilter(orgId));
                // 审批完毕后由模板的回调接口回写单据
                approve.APPROVE_TEMP_ID = temp?.ID;
                // The template's callback comes first and the static map is the fallback. A null
                // formCode becomes an empty key, because the dictionary lookup throws on a null
                // key.
                approve.CALLBACK_INTERFACE = temp?.CALLBACK_INTERFACE ?? FormCallBacks.GetValueOrDefault(formCode ?? string.Empty);
                // Only template rows with a default approver count, sorted by NUM. Their position
                // becomes the detail NUM, so template NUMs 10, 20, 40 become 1, 2, 3, and only the
                // first is marked current.
                var approvers = temp == null ? new List<T_PF_APPROVE_TEMP_DETAIL>()
                    : common.GetEntities<T_PF_APPROVE_TEMP_DETAIL>(t => t.APPROVE_TEMP_ID == temp.ID && t.DEFAULT_APPROVE_USER_ID != null, null, false).OrderBy(t => t.NUM).ToList();
                var details = approvers.Select((t, i) => new T_PF_APPROVE_DETAIL
                {
                    ID = Guid.NewGuid(),
                    ORG_ID = orgId,
                    APPROVE_ID = approve.ID,
                    APPROVE_USER_ID = t.DEFAULT_APPROVE_USER_ID,
                    NUM = i + 1,
                    IS_CURRENT = i == 0,
                    NODE_APPROVE_STATUS = (int)ApproveStatus.等待审批,
                }).ToList();
                // With no approvers the approval is created already finished, which triggers the
                // callback after the commit.
                approve.APPROVE_STATUS = (int)(details.Any() ? ApproveStatus.等待审批 : ApproveStatus.审批完毕);
                common.AddEntityNoCommit(approve);
                details.ForEach(t => common.AddEntityNoCommit(t));
                if (details.Any())
                {
                    // Only the first approver gets a to-do. Its deadline comes from GetTaskEndTime
                    // when both the source task type and the organization are known. Otherwise it
                    // is 23:59:59 of the next day, e.g. submitting at 10:00 today gives 23:59:59
                    // tomorrow.
                    var first = details[0];
                    var user = common.GetEntity<T_FM_USER>(t => t.ID == first.APPROVE_USER_ID, null);
                    common.AddEntityNoCommit(notices.InsertUserNoticeTaskModel("审批：" + (title ?? approveCode), approve.ID, orgId, first.APPROVE_USER_ID.Value, user?.NAME,
                        DateTime.Now, sourceFormType.HasValue && orgId.HasValue ? notices.GetTaskEndTime(sourceFormType.Value, orgId.Value, DateTime.Now) : DateTime.Now.Date.AddDays(2).AddSeconds(-1), 0, showPrintUrlType ?? "PF_APPROVE"));
                }
            }
            // An empty or missing taskId skips finishing. GetTaskFinishModel throws for an unknown
            // task, which aborts before anything is committed.
            if (taskId.HasValue && taskId.Value != Guid.Empty)
            {
                var task = notices.GetTaskFinishModel(taskId.Value);
                if (!string.IsNullOrEmpty(sourceFormCode))
                    task.SOURCE_FORMCODE = sourceFormCode;
                common.UpdateEntityNoCommit(task);
            }
            beginApproveAction?.Invoke();
            // The callback after this commit runs only when no approvals are pending and a
            // callback route is set. Running it after Commit means the form's handler can read the
            // saved approval.
            common.Commit();
            // 无审批人即审批完毕：执行表单的回调
            if (approve?.APPROVE_STATUS == (int)ApproveStatus.审批完毕 && !string.IsNullOrEmpty(approve.CALLBACK_INTERFACE))
                ServiceLocator.Instance.GetService<IPFApproveCallBackService>().CallBack(approve.CALLBACK_INTERFACE, dataId.ToString());
            return true;
        }

        /// <summary>
        /// Guid.Parse throws on a malformed flowId. Nothing is sent for a missing instance, an
        /// unfinished one (IsFinish 0), or one without a creator.
        /// </summary>
        public void AfterPermit(string flowId, int permitStatus)
        {
            var common = ServiceLocator.Instance.GetService<ICommonService>();
            var notices = ServiceLocator.Instance.GetService<IFMNotificationTaskService>();
            var id = Guid.Parse(flowId);
            var instance = common.GetEntity<T_PF_FLOW_INSTANCE>(t => t.ID == id, null);
            if (instance == null || instance.IsFinish == 0 || !instance.CREATER_ID.HasValue)
                return;
            var user = common.GetEntity<T_FM_USER>(t => t.ID == instance.CREATER_ID, null);
            // A permitStatus of 1 titles the notice as not agreed, and any other value titles it
            // as completed. The deadline is 23:59:59 of the next day.
            var title = (permitStatus == 1 ? "流程不同意：" : "流程已完成：") + instance.Description;
            common.AddEntityNoCommit(notices.InsertUserNoticeTaskModel(title, instance.ID, instance.ORG_ID, instance.CREATER_ID.Value, user?.NAME,
                DateTime.Now, DateTime.Now.Date.AddDays(2).AddSeconds(-1), 0, "PF_FLOW_INSTANCE"));
            common.Commit();
        }
    }
}
