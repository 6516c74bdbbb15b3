/*
 * Builds an approval record for a business record, with one approval step per qualifying template
 * detail and optional notice tasks, then saves them together. InsertApprove finds the active
 * approval template for form FO017, narrowed by param when one is given. It turns each template
 * detail without a fixed user into a step listing that role's active users. When sendMessage is
 * set, it marks the first-sequence steps as current and creates notices for their approvers. The
 * approval, steps, notices and any finish notice are saved inside one UnifiedCommit callback,
 * which then runs the caller's action.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.FO;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.FO.WebApi.Controllers
{
    public partial class CrucialLicenseJobController : AuthorizeApiController<T_FO_CRUCIAL_LICENSE_JOB>
    {
        /// <summary>
        /// 插入审批记录和通知
        /// </summary>
        /// <param name="serialCode">业务编码</param>
        /// <param name="fromCode">表单号--模板的表单号/根据表单号获取模板</param>
        /// <param name="param">模板参数</param>
        /// <param name="id">业务ID--需要更新审批状态的数据ID</param>
        /// <param name="approveCode">审批编码</param>
        /// <param name="finishNoticeId">审批完成接收通知用户</param>
        /// <param name="sendMessage">是否发送通知</param>
        /// <param name="applyUserId">流程的申请人</param>
        /// <param name="userIds">外部指定的用户不进入流程设计中</param>
        /// <param name="action">回调方法</param>
        /// <param name="approveId">审批ID--重走审批流程时需要重新生成审批步骤</param>
        /// <param name="approveUserId">重走审批流程指定审批人</param>
        /// <param name="dicApproveUser">多次出现的审批角色 审批人</param>
        /// <param name="dicApproveDepartMentID">多次出现的审批角色部门主管ID</param>
        /// <param name="NoticeCode">消息编码</param>
        /// <param name="taskSourceFormCode">消息来源表单编码 指定了发起表单消息来源表单为发起表单 否则消息来源表单为NoticeCode对应表单</param>
        public void InsertApprove(string serialCode, string fromCode, string param, Guid id, string approveCode, Guid? finishNoticeId, bool sendMessage, Guid? applyUserId, Action action,
            Guid? approveId = null, Guid? approveUserId = null, Dictionary<int, T_FM_USER> dicApproveUser = null, Dictionary<int, Guid> dicApproveDepartMentID = null, string NoticeCode = "", string taskSourceFormCode = "", List<Guid?> userIds = null)
        {
            //审批
            T_PF_APPROVE approve = null;
            //通知
            List<T_FM_NOTIFICATION_TASK> notices = new List<T_FM_NOTIFICATION_TASK>();
            //发起人通知
            T_FM_NOTIFICATION_TASK finishNotice = null;
            //审批明细
            List<T_PF_APPROVE_DETAIL> appdetails = new List<T_PF_APPROVE_DETAIL>();
            //审批模板
            var exp = (Expression<Func<T_PF_APPROVE_TEMP, bool>>)(t => t.FORM_CODE == "FO017" && t.ENABLE_STATUS == (int)BaseDataEnum.EnableEnum.Active);
            // A null or empty param leaves the filter at form code plus active status; otherwise
            // the template's PARAM must also equal it exactly.
            if (!string.IsNullOrEmpty(param))
                exp = exp.And(t => t.PARAM == param);
            // Details and their roles are loaded eagerly because both the role collection and the
            // per-step loop below read them.
            var approveTemp = GetEntity<T_PF_APPROVE_TEMP>(exp, new string[] { "Nav_ApproveTempDetails", "Nav_ApproveTempDetails.Nav_ApproveRole" });
            // A template with no details would produce no steps, so it goes to the same exception
            // as a missing template.
            if (approveTemp != null && approveTemp.Nav_ApproveTempDetails != null && approveTemp.Nav_ApproveTempDetails.Any())
            {
                // A fresh ID is set here because the notices built below reference approve.ID
                // before anything is saved.
                approve = new T_PF_APPROVE() { ID = Guid.NewGuid() };
                approve.APPROVE_TEMP_ID = approveTemp.ID;
                approve.ORG_ID = approveTemp.ORG_ID;
                approve.APPROVE_STATUS = (int)ApproveStatusEnum.Pending;
                approve.Nav_ApproveDetails = null;
                approve.DATA_ID = id;
                approve.NAME = approveTemp.NAME;
                approve.APPROVE_CODE = "FO017_SHOWPRINT";
                approve.CODE = serialCode;
                approve.CALLBACK_INTERFACE = approveTemp.CALLBACK_INTERFACE;
                // Collects each distinct role named by the template's details; details without a
                // role are skipped.
                var approveRoles = approveTemp.Nav_ApproveTempDetails.Where(t => t.APPROVE_ROLE_ID != null).Select(x => x.APPROVE_ROLE_ID.Value).Distinct().ToList();
                // Roles of the template's organization whose name contains the fixed text are
                // appended, which can repeat roles already in the list; Contains below is
                // unaffected by repeats.
                var roles = GetEntities<T_PF_APPROVAL_ROLE>(t => t.NAME.Contains("安环"), new BaseFilter(approveTemp.ORG_ID)).Select(m => m.ID).ToList(); ;
                if (roles != null && roles.Any())
                    approveRoles.AddRange(roles);
                var ids = NORNEZA.Infrastructure.Api.AppContext.CurrentSession.UserID;
                // Since && binds tighter than ||, a user matches either by holding one of the
                // collected roles, whatever their status, or by being in userIds while active.
                var users = GetEntities<T_FM_USER>(t => t.APPROVE_ROLE_ID != null && approveRoles.Contains(t.APPROVE_ROLE_ID.Value)
                    || userIds.Contains(t.ID) && t.ENABLE_STATUS == (int)BaseDataEnum.EnableEnum.Active, new BaseFilter(approveTemp.ORG_ID), new string[] { "Nav_Department", "Nav_ApproveRole" }).ToList();

                var applyUserInfo = users.FirstOrDefault(t => t.ID == applyUserId);
                //非特殊审批节点的人员
                var otherUsers = users.Where(t => t.ID != applyUserInfo.ID).ToList();
                ///发起人审批步骤 审批步骤对应的多人ID集合
                var userNewIds = new List<Guid>();
                // The step list starts with the applicant, then gains each other loaded user whose
                // role is among the collected roles.
                userNewIds.Add(applyUserId.Value);
                if (otherUsers != null && otherUsers.Any())
                {
                    otherUsers.ForEach(t =>
                    {
                        if (t.APPROVE_ROLE_ID != null && approveRoles.Contains(t.APPROVE_ROLE_ID.Value))
                            userNewIds.Add(t.ID);
                    });
                }
                //重新制作审批
                approveTemp.Nav_ApproveTempDetails.ForEach(t =>
                {
                    // Only details without a fixed user become steps; each step gets every active
                    // user of the organization holding that detail's role, and a role with no such
                    // user yields no step.
                    if (t.APPROVE_USER_ID == null)
                    {
                        var approveuserexp = (Expression<Func<T_FM_USER, bool>>)(x => x.APPROVE_ROLE_ID != null && x.ENABLE_STATUS == (int)BaseDataEnum.EnableEnum.Active && x.APPROVE_ROLE_ID == t.APPROVE_ROLE_ID);
                        var approveUsers = GetEntities(approveuserexp, new BaseFilter(approveTemp.ORG_ID), new string[] { "Nav_Department", "Nav_ApproveRole" }).ToList();
                        if (approveUsers != null && approveUsers.Any())
                        {
                            T_PF_APPROVE_DETAIL detail = UnifiedApproveDetailModel(approveUsers, approve, approveTemp.CODE, t);
                            appdetails.Add(detail);
                        }
                    }
                });
                // Without sendMessage the steps are saved with none marked current and no notices
                // are created.
                if (sendMessage)
                {
                    //实时通知审批人
                    T_PF_APPROVE_DETAIL curentApprove = null;
                    string oldRole = string.Empty;
                    // GetApproveNodes sets curentApprove and oldRole by reference from the built
                    // steps; a null current step makes the approval Done and logs it instead of
                    // notifying anyone.
                    GetApproveNodes(appdetails, ref curentApprove, ref oldRole);
                    if (curentApprove == null)
                    {
                        approve.APPROVE_STATUS = (int)ApproveStatusEnum.Done;
                        LogApprove(approve, ids.Value, oldRole);
                    }
                    else
                    {
                        // Every step with execution sequence 1 becomes current, so parallel
                        // first-step approvers are all notified at once.
                        appdetails.Where(t => t.APPROVE_NOTE_EXCUTE_SEQ == 1).ForEach(i => i.IS_CURRENT = true);
                        //添加流程记录
                        if (!string.IsNullOrEmpty(oldRole))
                        {
                            // When a role was reported, the steps and the current session user are
                            // passed to the per-role reduction log.
                            LogApproveDetailReduce(approve, ids.Value, oldRole, appdetails);//按角色减少
                        }
                        // Only current steps that have an assigned user receive a notice.
                        var appUserIds = appdetails.Where(t => t.IS_CURRENT && t.APPROVE_USER_ID != null).Select(t => t.APPROVE_USER_ID.Value).ToList();
                        //获取下一步审批的审批人
                        var appUserNames = new List<string>();
                        foreach (var u in appUserIds)
                        {
                            var _user = users.FirstOrDefault(t => t.ID == u);
                            // A user missing from the earlier list adds a null name, which keeps
                            // names aligned by index with appUserIds.
                            appUserNames.Add(_user?.NAME);
                        }
                        // The deadline is the end of tomorrow: now plus one day, formatted as a
                        // long date and parsed back, drops to midnight, and subtracting one second
                        // gives 23:59:59 of that day.
                        notices = NotificationTaskService.InsertUserNoticeTaskModels(approve.NAME, approve.ID, approve.ORG_ID, appUserIds, appUserNames, DateTime.Now,
                            Convert.ToDateTime(DateTime.Now.AddDays(1).ToString("D")).AddSeconds(-1), 1, "PF119", null);
                    }
                }
            }
            else
            {
                // Thrown before any save, so a missing or empty template leaves nothing written.
                throw new Exception($"获取审批流信息失败【表单：{fromCode}{(string.IsNullOrEmpty(param) ? "" : $"参数：{param}")}】，请设置对应审批流！");
            }
            //发起人通知
            if (finishNoticeId != null && finishNoticeId != Guid.Parse("00000000-0000-0000-0000-000000000000"))
            {
                //发起人通知
                finishNotice = NotificationTaskService.GetTaskFinishModel(finishNoticeId.Value, taskSourceFormCode);
            }
            // The approval is saved first, then its steps and notices as additions, then the
            // finish notice, and last the caller's action, all inside the one callback.
            UnifiedCommit(() =>
            {
                if (approve != null)
                    Orm.Save(approve);
                // Steps are attached only after the approval is saved, since the navigation was
                // set to null when the approval was created.
                approve.Nav_ApproveDetails = appdetails;
                if (appdetails.Any())
                    Orm.Save(appdetails, Utility.SaveType.Add);
                if (notices != null && notices.Any())
                    Orm.Save(notices, Utility.SaveType.Add);
                if (finishNotice != null)
                    Orm.Save(finishNotice);
                // action is invoked without a null check, so callers must pass a delegate.
                action();
            });
        }
    }
}
