/*
 * Serves the HTTP endpoints for pre-operation scheme records (T_FO_PRE_OPER_SCH) and their
 * participant and file rows. A record moves through FORM_STATUS 0 (saved), 1 (sent to
 * participants, awaiting confirmation) and 2 (a crucial/licensed work job has been created).
 * FullUpdate saves the record and may notify participants, GetPreShiftMeetingRecord tells the
 * client whether the current user can still confirm, and PersonalAgree records one confirmation
 * and may create the job through InsertJob. Each write path builds its entities in memory and
 * persists them together inside UnifiedCommit, while FullOrderPaged lists records limited to the
 * caller's department scope.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.FO;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using NORNEZA.BaseData.Domain.Enums;

namespace NORNEZA.FM.WebApi.Controllers.Api.FO
{
    /// <summary>
    /// 作业前召开班前会和作业指导书准备工作记录
    /// </summary>
    [Route("api/FO/FOPreOperSch")]
    public class PreOperSchController : AuthorizeApiController<T_FO_PRE_OPER_SCH>
    {
        private IPFCodeRuleService CodeRuleService { get; set; }
        private IFMNotificationTaskService NotificationTaskService { get; set; }
        private IFMDepartmentService DepartmentService { get; set; }
        /// <summary>
        /// The three services are injected once: code rules for job serial numbers, notification
        /// tasks for the to-do entries, and departments for list scoping.
        /// </summary>
        public PreOperSchController(IPFCodeRuleService codeRuleService, IFMNotificationTaskService notificationTaskService, IFMDepartmentService departmentService)
        {
            this.CodeRuleService = codeRuleService;
            this.NotificationTaskService = notificationTaskService;
            this.DepartmentService = departmentService;
        }

        /// <summary>
        /// 修改
        /// </summary>
        [HttpPost, Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_FO_PRE_OPER_SCH entity)
        {
            return SafeExecute<bool>(() =>
            {
                var users = entity.Nav_PreOperSchUser;

                if (users != null && users.Any())
                {
                    // Participants with no user or already flagged deleted are dropped, so they
                    // are neither notified nor saved.
                    users = users.Where(t => t.USER_ID != null && !t.IS_DELETED).ToList();
                }                
                var files = entity.Nav_PreOperSchFile;

                // The child collections are detached before the header is updated; participants
                // and files are saved separately by the batch calls inside UnifiedCommit.
                entity.Nav_PreOperSchUser = null;
                entity.Nav_PreOperSchFile = null;
                // Every save resets the launch time, launcher, department and status to 0; the
                // branches below raise the status to 1 or 2.
                entity.LANUNCH_TIME = DateTime.Now;
                entity.FORM_STATUS = 0;
                var userID = NORNEZA.Infrastructure.Api.AppContext.CurrentSession.UserID;
                entity.LANUNCH_USER_ID = new Guid(userID.ToString());
                entity.DEPARTMENT_ID = NORNEZA.Infrastructure.Api.AppContext.CurrentSession.DepartmentID;
                List<T_FM_NOTIFICATION_TASK> notices = new List<T_FM_NOTIFICATION_TASK>();
                T_FO_CRUCIAL_LICENSE_JOB job = null;
                // applyUser is the launcher's own participant row. It is added only when the
                // launcher is not already in the list, so the launcher is always a participant.
                var applyUser = new T_FO_PRE_OPER_SCH_USER();
                applyUser.USER_ID = userID.Value;
                //判断发起人是否有
                
                if (users != null && users.Any())
                {
                    var user = users.FirstOrDefault(t => t.USER_ID == applyUser.USER_ID);
                    if (user == null)
                    {
                         users.Add(applyUser);
                    }
                    // Only the exact PUBLISH value "SaveAndNotify" sends notices; any other value
                    // is a plain save that keeps FORM_STATUS 0.
                    if (entity.PUBLISH != null && entity.PUBLISH.Equals("SaveAndNotify"))
                    {
                        entity.FORM_STATUS = 1;
                        //将发起人更改为已处理
                        users.ForEach(t =>
                        {
                            // The launcher counts as already handled, so only the other
                            // participants stay pending with CHECK_NO.
                            if (t.USER_ID == userID)
                            {
                                t.DEAL_STATUS = (int)BaseConstants.CheckState.CHECK_YES;
                            }
                            t.ORG_ID = entity.ORG_ID;
                            t.PRE_OPER_SCH_ID = entity.ID;
                            // Clearing Nav_User keeps the batch save from also writing the linked
                            // user entity.
                            t.Nav_User = null;
                        });
                        
                        // Example: participants {launcher, A, A, B} give userIds {A, B}. Each gets
                        // one notice, and PersonalAgree then waits for their confirmations.
                        var userInfo = users.Where(i => i.USER_ID != userID && !i.IS_DELETED).ToList();
                        var userIds = userInfo.Select(t => t.USER_ID).Distinct().ToList();

                        // GetTaskEndTime supplies the deadline for the notices and needs ORG_ID to
                        // have a value.
                        var time = NotificationTaskService.GetTaskEndTime(FMTASKTYPE.W, entity.ORG_ID.Value);
                        if (userIds.Count() > 0)
                        {
                            var userNames = new List<string>();
                            var systemUser= GetEntities<T_FM_USER>(t => t.ENABLE_STATUS == (int)BaseConstants.ValidStatus.VALID && userIds.Contains(t.ID), new BaseFilter(entity.ORG_ID));
                            foreach (var u in userIds)
                            {
                                // A name is added for every id, even when the user is disabled or
                                // missing (null), so userNames stays index-aligned with userIds.
                                var m = systemUser.FirstOrDefault(t => t.ID == u);
                                userNames.Add(m?.NAME);
                            }
                            notices = NotificationTaskService.InsertUserNoticeTaskModels("作业方案讨论记录表", entity.ID, entity.ORG_ID, userIds, userNames, DateTime.Now, time, 0, "FO008_SHOWPRINT");
                        }
                        //无需下级工人听取班前会的情况，直接发起作业指导书
                        else
                        {
                            // With the launcher as the only participant there is no one to
                            // confirm, so the record skips status 1 and the job is created at
                            // once. The launcher is notified with form code FO017 to fill it in.
                            entity.FORM_STATUS = 2;
                            job = InsertJob(entity);
                            if (job != null)
                            {
                                var applierIds = new List<Guid>();
                                applierIds.Add(userID.Value);
                                var userNames = new List<string>();
                                var m = GetEntity<T_FM_USER>(t => t.ENABLE_STATUS == (int)BaseConstants.ValidStatus.VALID && userID == t.ID);
                                userNames.Add(m?.NAME);
                                notices = NotificationTaskService.InsertUserNoticeTaskModels("关键作业/许可作业工作票", job.ID, entity.ORG_ID, applierIds, userNames, DateTime.Now, time, 0, "FO017");
                            }
                        }
                    }
                    else
                    {
                        applyUser.DEAL_STATUS = (int)BaseConstants.CheckState.CHECK_YES;
                        applyUser.ORG_ID = entity.ORG_ID;
                        applyUser.PRE_OPER_SCH_ID = entity.ID;
                        // The launcher's current post is copied from the linked person record, so
                        // the user must exist, be valid and have Nav_Person loaded.
                        var userItem = GetEntity<T_FM_USER>(t => t.ID == applyUser.USER_ID && t.ENABLE_STATUS == (int)BaseConstants.ValidStatus.VALID, "Nav_Person");
                        applyUser.REAL_DEPARTMENT_POST_ID = userItem.Nav_Person.POST_ID;
                        var applyUserItem = users.FirstOrDefault(t => t.USER_ID == applyUser.USER_ID);
                        if (applyUserItem == null)
                        {
                            users.Add(applyUser);
                        }

                    }
                }
                else
                {
                    applyUser.DEAL_STATUS = (int)BaseConstants.CheckState.CHECK_YES;
                    applyUser.ORG_ID = entity.ORG_ID;
                    applyUser.PRE_OPER_SCH_ID = entity.ID;
                    var userItem = GetEntity<T_FM_USER>(t => t.ID == applyUser.USER_ID && t.ENABLE_STATUS == (int)BaseConstants.ValidStatus.VALID, "Nav_Person");
                    applyUser.REAL_DEPARTMENT_POST_ID = userItem.Nav_Person.POST_ID;
                    if (users == null)
                        users = new List<T_FO_PRE_OPER_SCH_USER>();
                    users.Add(applyUser);
                    entity.FORM_STATUS = 2;
                    job = InsertJob(entity);
                    if (job != null)
                    {
                        var time = NotificationTaskService.GetTaskEndTime(FMTASKTYPE.W, entity.ORG_ID.Value);

                        var applierIds = new List<Guid>();
                        applierIds.Add(userID.Value);

                        var userNames = new List<string>();
                        var m = GetEntity<T_FM_USER>(t => t.ENABLE_STATUS == (int)BaseConstants.ValidStatus.VALID && userID == t.ID);
                        userNames.Add(m?.NAME);
                        notices = NotificationTaskService.InsertUserNoticeTaskModels("关键作业/许可作业工作票", job.ID, entity.ORG_ID, applierIds, userNames, DateTime.Now, time, 0, "FO017");
                    }
                }
                // Header, participants, files, job and notices are written in one commit. Null or
                // empty pieces are skipped, so a plain save writes only the header and participant
                // rows.
                UnifiedCommit(() =>
                {
                    if (entity != null)
                        UpdateEntityNoCommit(entity);
                    if (users != null && users.Any())
                        BantchSaveEntityNoCommit<T_FO_PRE_OPER_SCH_USER>(users);

                    if (files != null && files.Any())
                        BantchSaveEntityNoCommit<T_FO_PRE_OPER_SCH_FILE>(files);

                    if (job != null)
                        UpdateEntityNoCommit(job);
                    if (notices != null && notices.Any())
                        BantchSaveEntityNoCommit(notices);
                });
                return true;
            });
        }


        /// <summary>
        /// 判断当前登录人是否能处理这个任务
        /// </summary>
        [HttpPost, Route("GetPreShiftMeetingRecord")]
        public JsonActionResult<bool> GetPreShiftMeetingRecord([FromBody] T_FO_PRE_OPER_SCH entity)
        {
            return SafeExecute<bool>(() =>
            {
                // Returns true only when the record is in status 1 and the current user still has
                // a CHECK_NO row on it. Otherwise the client cannot submit a confirmation.
                if (entity == null)
                    return false;
                // The participants are loaded with the record so the check below works on the
                // stored rows, not on the rows the client sent.
                var item = GetEntity<T_FO_PRE_OPER_SCH>(entity.ID.ToString(), false, "Nav_PreOperSchUser");
                //未提交发送信息的无法回执
                if (item.FORM_STATUS != 1)
                    return false;

                if (item.Nav_PreOperSchUser != null && item.Nav_PreOperSchUser.Any())
                {
                    var userID = NORNEZA.Infrastructure.Api.AppContext.CurrentSession.UserID;
                    var haveCount = item.Nav_PreOperSchUser.Where(t =>
                    (t.PRE_OPER_SCH_ID == entity.ID && t.USER_ID == userID && t.DEAL_STATUS == (int)BaseConstants.CheckState.CHECK_NO)).Count();

                    if (haveCount > 0)
                    {
                        return true;
                    }
                    else
                        return false;
                }
                return false;
            });

        }

        /// <summary>
        /// 作业前个人确认
        /// </summary>
        [HttpPost, Route("PersonalAgree")]
        public JsonActionResult<bool> PersonalAgree([FromBody] T_FO_PRE_OPER_SCH entity)
        {
            return SafeExecute<bool>(() =>
            {
                // The session's org replaces any client value. It also scopes both queries and the
                // task deadline below.
                var orgID = NORNEZA.Infrastructure.Api.AppContext.CurrentSession.OrgId;
                var userID = NORNEZA.Infrastructure.Api.AppContext.CurrentSession.UserID;
                entity.ORG_ID = orgID;
                // The caller must have a participant row on this record; the following lines
                // dereference it without a null check.
                var user = GetEntity<T_FO_PRE_OPER_SCH_USER>(t => t.PRE_OPER_SCH_ID == entity.ID && t.USER_ID == userID, new BaseFilter(orgID));
                // wasPending is taken before the status changes, so a repeated confirmation by the
                // same user cannot create a second job.
                var wasPending = user.DEAL_STATUS == (int)BaseConstants.CheckState.CHECK_NO;
                user.DEAL_STATUS =(int)BaseConstants.CheckState.CHECK_YES; 
                // The participant row's creator becomes the record's CREATER_ID here. InsertJob
                // uses it as the job's applicant, and it receives the FO017 notice.
                entity.CREATER_ID = user.CREATER_ID;
                    // This pending count is read from stored rows before this user's change is
                    // committed, so the user's own row may still be counted.
                    var count = GetCount<T_FO_PRE_OPER_SCH_USER>(t => t.PRE_OPER_SCH_ID == entity.ID && t.DEAL_STATUS == (int)BaseConstants.CheckState.CHECK_NO, new BaseFilter(orgID));

                T_FO_PRE_OPER_SCH model = null;
                T_FO_CRUCIAL_LICENSE_JOB job = null;
                List<T_FM_NOTIFICATION_TASK> notices = new List<T_FM_NOTIFICATION_TASK>();
                // The pending count is compared with the integer values of CheckState.CHECK_NO and
                // CHECK_YES. On a match the record moves to status 2 and a job is generated.
                if (wasPending && (count == (int)BaseConstants.CheckState.CHECK_NO|| count== (int)BaseConstants.CheckState.CHECK_YES))
                {
                    model = GetEntity<T_FO_PRE_OPER_SCH>(entity.ID.ToString());
                    model.FORM_STATUS = 2;
                    job = InsertJob(entity);

                    if (job != null)
                    {
                        var applierIds = new List<Guid>();
                        applierIds.Add(user.CREATER_ID.Value);

                        var userNames = new List<string>();
                        var m = GetEntity<T_FM_USER>(t => t.ENABLE_STATUS == (int)BaseConstants.ValidStatus.VALID && applierIds.Contains(t.ID));
                        userNames.Add(m?.NAME);
                        var time = NotificationTaskService.GetTaskEndTime(FMTASKTYPE.W, entity.ORG_ID.Value);
                        // The record's FILE_NAME prefixes the notice title so the creator can tell
                        // which scheme the job belongs to.
                        notices = NotificationTaskService.InsertUserNoticeTaskModels($"{entity.FILE_NAME}关键作业/许可作业工作票", job.ID, entity.ORG_ID, applierIds, userNames, DateTime.Now, time, 0, "FO017");
                    }
                }
                T_FM_NOTIFICATION_TASK task = null;
                // When the request came from a to-do entry, that task is finished, and its source
                // form code is set to the display form used by the FullUpdate notices.
                if (entity.TaskID != Guid.Empty)
                {

                    task = NotificationTaskService.GetTaskFinishModel(entity.TaskID, "");
                    task.SOURCE_FORMCODE = "FO008_SHOWPRINT";
                }

                // The record status, finished task, participant row, new job and notices are saved
                // in one commit. Pieces that stayed null are skipped.
                UnifiedCommit(() =>
                {
                    if (model != null)
                        UpdateEntityNoCommit(model);
                    if (task != null)
                        UpdateEntityNoCommit(task);
                    if (user != null)
                        UpdateEntityNoCommit(user);
                    if (job != null)
                        UpdateEntityNoCommit(job);
                    if (notices != null && notices.Any())
                        BantchSaveEntityNoCommit(notices);
                });

                return true;
            });
        }


        /// <summary>
        /// 主列表
        /// </summary>
        [HttpPost, Route("FullOrderPaged")]
        public PagedActionResult<T_FO_PRE_OPER_SCH> FullOrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            PagedActionResult<T_FO_PRE_OPER_SCH> pageResult = new PagedActionResult<T_FO_PRE_OPER_SCH>();
            //默认当前用户的部门与数据权限下的部门获取的部门一致，显示所在部门数据
            var departmentID = NORNEZA.Infrastructure.Api.AppContext.CurrentSession.DepartmentID;
            var userID = NORNEZA.Infrastructure.Api.AppContext.CurrentSession.UserID;
            var userCode = NORNEZA.Infrastructure.Api.AppContext.CurrentSession.UserCode;
            // The department of the first valid user holding the named approval role sees every
            // record. When no such user exists, compNO is null.
            var userWith = this.GetEntity<T_FM_USER>(t => t.Nav_ApproveRole != null && t.Nav_ApproveRole.NAME == "安环部负责人" && t.ENABLE_STATUS == (int)BaseConstants.ValidStatus.VALID);
            Guid? compNO = userWith?.DEPARTMENT_ID;
            // The admin account, or anyone in that department, gets the unfiltered page.
            if (userCode == "admin" || departmentID == compNO)
            {
                pageResult = GetOrderPageEntities<T_FO_PRE_OPER_SCH>(null, pageFilter);
            }
            else
            {
                // The list starts with the caller's own department, and
                // DepartmentService.GetDepartmentIds extends it through the ref parameter. The
                // page then shows records of those departments only.
                List<Guid> departmentIds = new List<Guid> { departmentID.Value };

                // pageFilter.OrgId and the session department must both have values here, since
                // .Value is read on each.
                DepartmentService.GetDepartmentIds(pageFilter.OrgId.Value, new List<Guid> { departmentID.Value }, ref departmentIds);
                if (departmentIds != null && departmentIds.Any())
                {
                    pageResult = GetOrderPageEntities<T_FO_PRE_OPER_SCH>(t => t.DEPARTMENT_ID != null && departmentIds.Contains(t.DEPARTMENT_ID.Value), pageFilter);
                }
                else
                    pageResult.Data = null;
            }
            return pageResult;
        }

        /// <summary>
        /// Builds a new job linked to the scheme but does not save it; callers add it to their
        /// UnifiedCommit. The record must have its ID, ORG_ID and CREATER_ID set.
        /// </summary>
        private T_FO_CRUCIAL_LICENSE_JOB InsertJob(T_FO_PRE_OPER_SCH entity)
        {
            T_FO_CRUCIAL_LICENSE_JOB job = new T_FO_CRUCIAL_LICENSE_JOB();
            var filter = new SystemCodeFilter
            {
                CodeType = 509,
                Count = 1,
                OrgId = entity.ORG_ID
            };
            // One serial is requested (Count = 1) for code type 509 under the record's org. The
            // reply is comma-separated, and the first item becomes the job code.
            var codeStr = CodeRuleService.NewGenSerial(filter);
            var codes = codeStr.Split(',');
            job.CODE = codes[0];
            job.ORG_ID = entity.ORG_ID;
            job.APPLY_USER_ID = entity.CREATER_ID;
            job.JOB_SCHEME_ID = entity.ID;
            // IS_AUTO = 1 marks the job as generated by this code, not entered by hand.
            job.IS_AUTO = 1;
            return job;
        }

    }
}
