/*
 * Starts an approval for a crucial-license job from the enabled FO017 approval template. It builds
 * an approval header plus one detail row per matched user on the template's first node, picks
 * which rows are current, and can create notification tasks for those approvers. All of this is
 * saved in one UnifiedCommit, together with an optional finished task and a caller-supplied
 * action. Two helpers climb the department tree to find the person in charge, and RejectUpdate
 * marks the job as unapproved.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.MS.Domain.Entities;
using NORNEZA.MS.Domain.Entities.FO;
using NORNEZA.Utility;
using Autofac;
using Autofac.Core;
using log4net;
using Microsoft.AspNetCore.Mvc;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.FileIO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Linq.Expressions;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.FO.WebApi.Controllers
{
    /// <summary>
    /// 董事长用印申请-关键证照申请审批单
    /// </summary>
    public partial class CrucialLicenseJobController : AuthorizeApiController<T_FO_CRUCIAL_LICENSE_JOB>
    {
        public void JobInsertApprove(string serialCode, string fromCode, string param, Guid id,
           string approveCode, Guid? finishNoticeId, bool sendMessage, Guid? applyUserId,
           Action action, Guid? approveId = null,
           Guid? approveUserId = null, Dictionary<int, T_FM_USER> dicApproveUser = null,
           Dictionary<int, Guid> dicApproveDepartMentID = null, string NoticeCode = "",
           string taskSourceFormCode = "",
          List<Guid?> userIds = null)
        {
            // The PARAM condition only applies when param is non-empty; otherwise any enabled
            // FO017 template matches. Node details and their roles are loaded eagerly because the
            // loop below reads them.
            var approveTemp = GetEntity<T_PF_APPROVE_TEMP>(t => t.FORM_CODE == "FO017"
                                && t.ENABLE_STATUS == (int)ENABLESTATUS.ENABLE
                                && (!String.IsNullOrEmpty(param) ? t.PARAM == param : true)
                   , nameof(T_PF_APPROVE_TEMP.Nav_ApproveTempDetails), $"{nameof(T_PF_APPROVE_TEMP.Nav_ApproveTempDetails)}.{nameof(T_PF_APPROVE_TEMP_DETAIL.Nav_ApproveRole)}");


            T_PF_APPROVE approve = null;
            List<T_FM_NOTIFICATION_TASK> notices = new List<T_FM_NOTIFICATION_TASK>();
            T_FM_NOTIFICATION_TASK finishNotice = null;
            List<T_PF_APPROVE_DETAIL> appdetails = new List<T_PF_APPROVE_DETAIL>();
            // A missing template, or one without node details, ends in the exception in the else
            // branch, so nothing is saved.
            if (approveTemp != null && approveTemp.Nav_ApproveTempDetails != null && approveTemp.Nav_ApproveTempDetails.Any())
            {
                approve = new T_PF_APPROVE();
                approve.APPROVE_TEMP_ID = approveTemp.ID;
                approve.ORG_ID = approveTemp.ORG_ID;
                approve.APPROVE_STATUS = (int)APPROVESTATUS.APPROVING;
                // Detail rows are not attached to the header; they are collected in appdetails and
                // batch-inserted separately inside the commit.
                approve.Nav_ApproveDetails = null;
                approve.DATA_ID = id;
                approve.NAME = approveTemp.NAME;
                approve.APPROVE_CODE = "FO017_SHOWPRINT";
                approve.CODE = serialCode;
                approve.CALLBACK_INTERFACE = approveTemp.CALLBACK_INTERFACE;
                //查询节点审批角色对应的用户
                var approveRoles = approveTemp.Nav_ApproveTempDetails.Where(t => t.APPROVE_ROLE_ID != null).Select(x => x.APPROVE_ROLE_ID.Value).Distinct().ToList();
                // && binds tighter than ||, so a user qualifies by holding one of the template's
                // roles or by being listed in userIds, and must be enabled in either case.
                // Department and role navigations are included because the detail rows copy their
                // names.
                var users = base.GetEntities<T_FM_USER>(t => (t.APPROVE_ROLE_ID != null && approveRoles.Contains((Guid)t.APPROVE_ROLE_ID) || (userIds != null && userIds.Contains(t.ID))) && t.ENABLE_STATUS == (int)ENABLESTATUS.ENABLE
                , new BaseFilter(approveTemp.ORG_ID), nameof(T_FM_USER.Nav_Department), nameof(T_FM_USER.Nav_ApproveRole)).ToList();

                #region 增加节点规则根据发起人角色ID和文档参数判断指定人执行审批规则
                approveTemp.Nav_ApproveTempDetails.ForEach(item =>
                {
                    #region 设置节点审批人、节点审批部门

                    APPROVEUSERTYPE approveuserType = (APPROVEUSERTYPE)item.APPROVE_USER_TYPE;

                    if (approveuserType == APPROVEUSERTYPE.APPROVE_USER || approveuserType == APPROVEUSERTYPE.APPROVE_USER_ID_AND_USERNAME)
                    {
                        // Only nodes with NUM 1 produce detail rows; nodes with other numbers are
                        // skipped entirely.
                        if (item.NUM == 1)
                        {
                            if (item.APPROVE_ROLE_ID != null && approveRoles.Contains(item.APPROVE_ROLE_ID.Value))
                            {
                                // Every user in users gets a row for this node, not only users
                                // whose role equals the node's role. With two NUM 1 nodes and
                                // three users, six rows are created.
                                foreach (var user in users)
                                {
                                    // Rows start non-current, and REMARK is copied from the
                                    // template node; the notification step later matches REMARK
                                    // against NoticeCode.
                                    var appdetail = new T_PF_APPROVE_DETAIL()
                                    {
                                        EFFECT_STATUS = (int)EFFECTSTATUS.YX,
                                        APPROVE_STATUS = 0,
                                        NUM = item.NUM,
                                        APPROVE_ID = approve.ID,
                                        IS_ENFORCE = item.IS_ENFORCE,
                                        IS_MUST = item.IS_MUST,
                                        IS_VETO = item.IS_VETO,
                                        NODE_APPROVE_STATUS = (int)APPROVESTATUS.APPROVING,
                                        IS_CURRENT = false,
                                        DATA_STATUS = 1,
                                        ORG_ID = approve.ORG_ID,
                                        CREATE_BY_ID = item.CREATE_BY_ID,
                                        CREATE_TIME = item.CREATE_TIME,
                                        MODIFICATION_NUM = item.MODIFICATION_NUM,
                                        REMARK = item.REMARK,
                                        ENABLE_STATUS = (int)ENABLESTATUS.ENABLE
                                    };
                                    // The header's department is overwritten on each iteration, so
                                    // it ends up holding the department of the last user
                                    // processed.
                                    approve.APPROVE_DEPARTMENT_ID = user.DEPARTMENT_ID;
                                    // Guid.Empty stands for "no copy user" when the template node
                                    // has none.
                                    appdetail.TEMP_COPY_USERID = (item.TEMP_COPY_USER_ID != null) ? (Guid)item.TEMP_COPY_USER_ID : Guid.Empty;
                                    appdetail.APPROVE_USER_ID = (Guid)user.ID;
                                    appdetail.APPROVE_DEPARTMENT_ID = user.DEPARTMENT_ID;
                                    appdetail.APPROVE_DEPARTMENT_NAME = user.Nav_Department.NAME;
                                    appdetail.APPROVE_USER_NAME = user.NAME;
                                    appdetail.APPROVE_ROLE_NAME = user.Nav_ApproveRole.NAME;
                                    appdetail.APPROVE_ROLE_ID = user.APPROVE_ROLE_ID;
                                    appdetails.Add(appdetail);
                                }
                            }
                        }
                    }
                    #endregion
                });

                #endregion
                // When sendMessage is false, no row is made current and no notices are created;
                // the approval stays in APPROVING status.
                if (sendMessage)
                {
                    if (appdetails != null && appdetails.Any())
                    {
                        var approveUserIds = new List<Guid>();
                        // Rows whose REMARK contains NoticeCode take priority as the current
                        // approvers. Only when none match does the fallback below apply.
                        var appdetailsFilter = appdetails.Where(t => t.REMARK.Contains(NoticeCode)).ToList();//用印&&用印角色
                        if (appdetailsFilter != null && appdetailsFilter.Any())
                        {
                            appdetailsFilter.ForEach(i =>
                            {
                                i.IS_CURRENT = true;
                            });
                            approveUserIds = appdetailsFilter.Select(t => t.APPROVE_USER_ID.Value).ToList();
                        }
                        else
                        {
                            // appdetailsAll is the same list instance as appdetails, so the Remove
                            // also drops the applicant's row from what gets saved. Example: users
                            // A and B with applicant A leaves only B's row, which becomes current.
                            // This branch requires applyUserId to be non-null because of the cast.
                            var appdetailsAll = appdetails;
                            var appdetailsTemp = appdetailsAll.FirstOrDefault(t => t.APPROVE_USER_ID == (Guid)applyUserId);
                            appdetailsAll.Remove(appdetailsTemp);
                            // The current rows are those with the smallest remaining NUM that are
                            // still approving. Since only NUM 1 rows exist, that is every
                            // remaining row.
                            appdetailsAll.Where(i => i.NUM == appdetailsAll.Select(x => x.NUM).Min() && i.NODE_APPROVE_STATUS == (int)APPROVESTATUS.APPROVING).ToList().ForEach(i =>
                            {
                                i.IS_CURRENT = true;
                            });
                            // This repeats the same selection to collect the user IDs that will be
                            // notified.
                            approveUserIds = appdetailsAll.Where(i => i.NUM == appdetailsAll.Select(x => x.NUM).Min() && i.NODE_APPROVE_STATUS == (int)APPROVESTATUS.APPROVING).Select(t => t.APPROVE_USER_ID.Value).ToList();
                        }
                        if (approveUserIds != null && approveUserIds.Any())
                        {
                            var approveNames = new List<string>();
                            foreach (var approveUserid in approveUserIds)
                            {
                                // The name is looked up in the loaded users. A missing user adds
                                // null, which keeps approveNames aligned by index with
                                // approveUserIds.
                                var item = users.FirstOrDefault(t => (Guid)t.ID == approveUserid);
                                approveNames.Add(item?.NAME);
                            }
                            // The deadline is computed for an approval-type task in the approval's
                            // organization, starting from now.
                            var endTime = NotificationTaskService.GetTaskEndTime(FMTASKTYPE.APPROVE, (Guid)approve.ORG_ID, DateTime.Now, null, null, null);

                            // One notification task per approver is created, titled with the
                            // template name plus "审批". Each task is linked to the approval ID
                            // under form code PF119.
                            notices = NotificationTaskService.InsertUserNoticeTaskModels(approve.NAME + "审批", approve.ID, approve.ORG_ID, approveUserIds, approveNames, DateTime.Now, endTime, (int)TASKLEVEL.M,
                                "PF119", null);
                        }
                    }
                    else
                    {
                        // With no detail rows, the approval is saved as already complete.
                        approve.APPROVE_STATUS = (int)APPROVESTATUS.Complete;
                    }
                }

            }
            else
            {
                // The message names the form code and, when given, the template parameter, so the
                // missing template can be configured.
                throw new Exception($"获取审批流信息失败【表单：{fromCode}{(String.IsNullOrEmpty(param) ? "" : $"参数：{param}")}】，请设置对应审批流！");
            }

            //完成任务
            if (finishNoticeId != null && !(finishNoticeId == Guid.Parse("00000000-0000-0000-0000-000000000000")))
            {
                // This fetches the caller's pending task already marked finished, so it only needs
                // saving in the commit.
                finishNotice = NotificationTaskService.GetTaskFinishModel((Guid)finishNoticeId, taskSourceFormCode);
            }

            // The header, details, notices, finished task and caller action run in one commit
            // callback, so they are persisted together.
            UnifiedCommit(() =>
            {
                //审批与审批明细
                if (approve != null)
                    AddEntityNoCommit(approve);
                if (appdetails.Any())
                    BantchAddEntityNoCommit(appdetails);

                //发送新的通知
                if (notices != null)
                    notices.ForEach(notice =>
                    {
                        AddEntityNoCommit(notice);
                    });

                //结束任务通知
                if (finishNotice != null)
                    UpdateEntityNoCommit(finishNotice);

                // The caller's action runs last, after all entities from this method have been
                // queued.
                if (action != null)
                    action();
            });
        }

        /// <summary>
        /// 根据部门ID获取该部门负责人员的Guid
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        private Guid? GetChargeUserId(T_FM_USER entity)
        {
            Guid? chargeId = null;
            // For a POST-type department, its own USER_ID is the person in charge; otherwise the
            // search climbs the department tree.
            if (entity.Nav_Department.DEPARTMENT_TYPE == (int)DEPARTMENTTYPE.POST)
            {
                chargeId = entity.Nav_Department.USER_ID;
            }
            else
            {
                // The recursion starts from the user's own department, which it reloads by ID.
                GetDepartmentId(entity.DEPARTMENT_ID, ref chargeId);
            }
            return chargeId;
        }

        /// <summary>
        /// 向上一级获取部门负责人员的Guid
        /// </summary>
        /// <param name="departmentId"></param>
        /// <param name="chargeId"></param>
        private void GetDepartmentId(Guid? departmentId, ref Guid? chargeId)
        {
            // Each level is loaded by ID, and the search moves to PARENT_ID until a POST-type
            // department is reached. The chain must therefore reach one, or department becomes
            // null.
            var department = base.GetEntity<T_FM_DEPARTMENT>(t => t.ID == departmentId);
            if (department.DEPARTMENT_TYPE != (int)DEPARTMENTTYPE.POST)
            {
                GetDepartmentId(department.PARENT_ID, ref chargeId);
            }
            else
            {
                chargeId = department.USER_ID;
            }
        }


        /// <summary>
        /// 审批退回功能
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("RejectUpdate")]
        public JsonActionResult<bool> RejectUpdate([FromBody] T_PF_APPROVE model)
        {
            // SafeExecute wraps the body and turns its outcome into the JSON result returned to
            // the client.
            return this.SafeExecute<bool>(() =>
            {
                //表单数据
                var entity = GetEntity<T_FO_CRUCIAL_LICENSE_JOB>(t => t.ID == model.DATA_ID);
                // Only the job's status is changed here; the posted approval record itself is not
                // updated by this endpoint.
                entity.STATUS = (int)FOCRUCIALLICENSEJOBSTATUS.UNAPPROVED;
                base.UnifiedCommit(() =>
                {
                    // The update is wrapped in UnifiedCommit, so the status change is persisted as
                    // one commit.
                    base.UpdateEntity<T_FO_CRUCIAL_LICENSE_JOB>(entity, APIResultCode.UpdateSuccessfully);
                });
                // true is returned whenever the update completes without an exception.
                return true;
            });
        }

    }
}
