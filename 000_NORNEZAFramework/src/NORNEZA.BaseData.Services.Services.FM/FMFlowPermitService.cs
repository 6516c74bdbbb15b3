using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.BaseData.Services.Services.FM
{
    /// <summary>
    /// 流程审批服务
    /// </summary>
    public class FMFlowPermitService : DomainServiceBase, IFMFlowPermitService
    {
        public bool InsertApprove(string code, string approveTempCode, string param, Guid dataId, string formCode, Guid? taskId, bool isNeedApprove, Action action,
            Guid? departmentId = null, Guid? recordedBy = null, List<Guid> userIds = null, Guid? orgId = null, string title = null,
            string sourceFormCode = null, Guid? taskUserId = null, string remark = "", FMTASKTYPE taskType = FMTASKTYPE.FinishTask)
        {
            var session = NORNEZA.Infrastructure.Api.AppContext.CurrentSession;
            orgId = orgId ?? session?.OrgId;
            if (taskId != null && taskId != Guid.Empty)
            {
                var task = CommonService.GetEntity<T_FM_NOTIFICATION_TASK>(t => t.ID == taskId, new BaseFilter { IgnoreOrgRule = true });
                if (task != null)
                {
                    task.TASK_DT = DateTime.Now;
                    task.NOTICE_STATUS = task.TASK_ENDDT != null && DateTime.Now > task.TASK_ENDDT ? 2 : 1;
                    if (!string.IsNullOrEmpty(sourceFormCode))
                        task.SOURCE_FORMCODE = sourceFormCode;
                    CommonService.UpdateEntityNoCommit(task);
                }
            }
            var temps = CommonService.GetEntities<T_PF_APPROVE_TEMP>(t => t.CODE == approveTempCode, new BaseFilter(orgId), false, "Nav_ApproveTempDetails").ToList();
            var temp = temps.FirstOrDefault(t => t.PARAM == param) ?? temps.FirstOrDefault(t => string.IsNullOrEmpty(t.PARAM));
            if (isNeedApprove && temp != null && temp.Nav_ApproveTempDetails != null && temp.Nav_ApproveTempDetails.Any())
            {
                var approve = new T_PF_APPROVE
                {
                    ID = Guid.NewGuid(),
                    ORG_ID = orgId,
                    CODE = code,
                    NAME = title ?? temp.NAME,
                    APPROVE_CODE = formCode,
                    DATA_ID = dataId,
                    APPROVE_STATUS = 0,
                    CALLBACK_INTERFACE = temp.CALLBACK_INTERFACE,
                    CREATER_ID = session?.UserID,
                    CREATE_TIME = DateTime.Now,
                };
                var nodes = temp.Nav_ApproveTempDetails.OrderBy(t => t.NUM).ToList();
                var first = nodes.First().NUM;
                foreach (var node in nodes)
                {
                    var current = node.NUM == first;
                    CommonService.AddEntityNoCommit(new T_PF_APPROVE_DETAIL
                    {
                        ID = Guid.NewGuid(),
                        ORG_ID = orgId,
                        APPROVE_ID = approve.ID,
                        NUM = node.NUM,
                        NAME = node.NAME,
                        APPROVE_USER_ID = node.APPROVE_USER_ID,
                        IS_CURRENT = current,
                        NODE_APPROVE_STATUS = 0,
                    });
                    if (current && node.APPROVE_USER_ID != null)
                    {
                        var user = CommonService.GetEntity<T_FM_USER>(t => t.ID == node.APPROVE_USER_ID, new BaseFilter { IgnoreOrgRule = true });
                        CommonService.AddEntityNoCommit(new T_FM_NOTIFICATION_TASK
                        {
                            ID = Guid.NewGuid(),
                            ORG_ID = orgId,
                            NOTICE_TITLE = approve.NAME + "待审批",
                            SOURCE_DATA_ID = approve.ID,
                            USER_ID = node.APPROVE_USER_ID,
                            USER_NAME = user?.NAME,
                            TASK_STARTDT = DateTime.Now,
                            TASK_ENDDT = DateTime.Now.AddHours(24),
                            NOTICE_STATUS = 0,
                            SOURCE_FORMCODE = "PF021",
                        });
                    }
                }
                CommonService.AddEntityNoCommit(approve);
            }
            action?.Invoke();
            CommonService.Commit();
            return true;
        }
    }
}
