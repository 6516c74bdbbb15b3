/*
 * Serves the HTTP endpoints for on-duty records kept per post: saving and submitting a record,
 * checking whether the caller may still submit, member sign-in, approval or rejection by the
 * charge user, and a paged list limited by department. FullUpdate and UserSignin move a record
 * forward once no member is left unsigned. The record then goes either to the charge user for
 * review, when a status field is abnormal, or to completion. On completion,
 * CreateChangeShiftRecord may build a handover record for the next shift. Notices move between the
 * form codes "FO005", "FO005_SHOWPRINT" and "FO012" as the record advances. Each endpoint collects
 * its changes and writes them in one UnifiedCommit, and CreateChangeShiftRecord runs its own
 * commit before the caller's.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.FO;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Encodings.Web;
using AppContext = NORNEZA.Infrastructure.Api.AppContext;

namespace NORNEZA.FO.WebApi.Controllers.Api.FO
{
    /// <summary>
    /// 岗位当班记录
    /// </summary>
    [Route("api/FO/FOCurrentClassRecord")]
    public class CurrentClassRecordController : AuthorizeApiController<T_FO_CURRENT_CLASS_RECORD>
    {
        /// <summary>
        /// 消息
        /// </summary>
        private IFMNotificationTaskService NotificationTaskService { get; set; }

        /// <summary>
        /// Used only by OrderPaged, to widen the list of departments whose records the caller may
        /// see.
        /// </summary>
        private IFMDepartmentService DepartmentService { get; set; }
        /// <summary>
        /// ASP.NET Core's dependency injection supplies both services when the controller is
        /// created.
        /// </summary>
        public CurrentClassRecordController(
            IFMNotificationTaskService notificationTaskService,
            IFMDepartmentService departmentService
            )
        {
            this.NotificationTaskService = notificationTaskService;
            this.DepartmentService = departmentService;
        }
        /// <summary>
        /// 全更新
        /// </summary>
        [HttpPost, Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_FO_CURRENT_CLASS_RECORD entity)
        {
            // Saves the posted record, and when PUBLISH is "SaveAndNotify" it also advances the
            // workflow. Checks that fail throw an exception with a message for the user, so
            // nothing after the throw is written.
            return SafeExecute(() =>
            {
                // The stored copy is used only by the guard below. It is null when the ID has not
                // been saved yet.
                T_FO_CURRENT_CLASS_RECORD infoModel = GetEntity<T_FO_CURRENT_CLASS_RECORD>(entity.ID);

                // The member list comes from the posted body, not from storage. It decides between
                // first creation and an existing member list.
                List<T_FO_CURRENT_CLASS_RECORD_USER> users = entity.Nav_Users;

                #region 预处理.
                bool addRecord = false;
                T_FM_NOTIFICATION_TASK finishNotice = null;
                // A stored record whose status is neither 0 nor 9 and that has two or more members
                // is treated as already filled in. For example, stored status 1 with 3 members is
                // rejected. First the caller's notice, if it is still on "FO005", is moved to
                // "FO005_SHOWPRINT" with "签到" added to its title.
                if (infoModel != null && infoModel.SHIFT_STATUS != 0 && infoModel.SHIFT_STATUS != 9 && users != null && users.Count > 1) //不是首次创建
                {
                    T_FM_NOTIFICATION_TASK notification = GetEntity<T_FM_NOTIFICATION_TASK>(t => t.ID == entity.TaskID);
                    if (notification.SOURCE_FORMCODE == "FO005")
                    {
                        notification.NOTICE_TITLE = notification.NOTICE_TITLE + "签到";
                        notification.SOURCE_FORMCODE = "FO005_SHOWPRINT";
                        UpdateEntity(notification);
                    }
                    throw new Exception("对应岗位人员已填写，请刷新确认!");
                }
                // A posted status in any of the three post-submission states means the caller
                // already submitted. The caller's task is closed and saved before the rejection is
                // thrown.
                if ((entity.SHIFT_STATUS == (byte)T_ChangeShiftRecordStatus.等待指定的用户签到)
                    || (entity.SHIFT_STATUS == (byte)T_ChangeShiftRecordStatus.等待指定的人员填写)
                    || entity.SHIFT_STATUS == (byte)T_ChangeShiftRecordStatus.正常完成)
                {
                    finishNotice = NotificationTaskService.FOGetTaskFinishModel(entity.TaskID, entity.ID, "FO005_SHOWPRINT");
                    UpdateEntity(finishNotice);
                    throw new Exception("你已提交,不能修改!");
                }
                Guid? currUser = AppContext.CurrentSession.UserID;
                // The post and the parent department are included because the defaults below read
                // Nav_Person.Nav_Post.NAME, Nav_Person.POST_ID, Nav_Department.USER_ID and
                // Nav_Department.Nav_Parent.ID.
                T_FM_USER currFMUser = GetEntity<T_FM_USER>(currUser.Value, new string[] { "Nav_Person.Nav_Post", "Nav_Department.Nav_Parent" });
                if (currFMUser != null)
                {
                    // The team is found through the user's department and may be null. In that
                    // case CLASS_TEAM_ID stays as posted and the generated name leaves out the
                    // team part.
                    T_FM_TEAM currFMClassTeam = GetEntity<T_FM_TEAM>(t => t.DEPARTMENT_ID == currFMUser.DEPARTMENT_ID);
                    if (entity.CLASS_TEAM_ID == Guid.Empty || (entity.CLASS_TEAM_ID == null))
                    {
                        if (currFMClassTeam != null)
                        {
                            entity.CLASS_TEAM_ID = currFMClassTeam.ID;
                        }
                    }
                    if ((entity.CLASS_TEAM_ID == Guid.Empty) || (entity.DEPARTMENT_POST_ID == null))
                    {
                        // The post defaults to the current user's own post.
                        entity.DEPARTMENT_POST_ID = currFMUser.Nav_Person.POST_ID;
                    }
                    //创建
                    if (entity.NAME == null)
                    {
                        // A null NAME marks a first save. addRecord later lets a record with no
                        // calendar class still produce a handover record. The name is built from
                        // the short date, the team name, "-", the post name and the fixed suffix.
                        addRecord = true;
                        entity.NAME = DateTime.Now.ToShortDateString() + currFMClassTeam?.NAME + "-" + currFMUser.Nav_Person.Nav_Post.NAME + "当班工作记录";
                        entity.RECORD_DATE = DateTime.Now;
                    }
                    if ((entity.CHARGE_USER_ID == null) || (entity.CHARGE_USER_ID == Guid.Empty))
                    {
                        // The charge user defaults to the head user recorded on the current user's
                        // department.
                        entity.CHARGE_USER_ID = currFMUser.Nav_Department.USER_ID;
                    }
                    if ((entity.DEPARTMENT_ID == null) || (entity.DEPARTMENT_ID == Guid.Empty))
                    {
                        // DEPARTMENT_ID defaults to the parent of the user's department, not to
                        // the department itself.
                        entity.DEPARTMENT_ID = currFMUser.Nav_Department.Nav_Parent.ID;
                    }
                }
                // EDITOR_ID holds the last saver. On rejection, ChargeUserAgree reopens the notice
                // addressed to this user.
                entity.EDITOR_ID = currUser;
                List<T_FO_CURRENT_CLASS_RECORD_FILE> files = entity.Nav_Files;
                if (files != null)
                {
                    foreach (T_FO_CURRENT_CLASS_RECORD_FILE file in files)
                    {
                        // Files posted for a new record may not yet carry its ID. Filling it in
                        // links them to the record when they are batch-saved below.
                        if (file.CURRENT_CLASS_RECORD_ID == Guid.Empty)
                        {
                            file.CURRENT_CLASS_RECORD_ID = entity.ID;
                        }
                    }
                }
                // Labour supplies are captured here because the navigation properties are cleared
                // before the update. They are saved as a separate batch.
                List<T_FO_CURRENT_CLASS_RECORD_LABOUR_SUPPLY> labour = entity.Nav_LabourSupplies;
                // sendNotice goes to the charge user and notifications holds the re-routed member
                // notices. Both are only collected here and written in the final commit.
                T_FM_NOTIFICATION_TASK sendNotice = null;
                List<T_FM_NOTIFICATION_TASK> notifications = null;
                #endregion
                // This stays null unless PUBLISH is "SaveAndNotify", so a plain save writes no
                // member row.
                T_FO_CURRENT_CLASS_RECORD_USER currUserRecord = null;
                //是不是交班.
                if (entity.PUBLISH != null && entity.PUBLISH.Equals("SaveAndNotify"))
                {
                    // The caller's own task is closed only when a task ID was posted.
                    if (entity.TaskID != Guid.Empty)
                    {
                        finishNotice = NotificationTaskService.FOGetTaskFinishModel(entity.TaskID, entity.ID, "FO005_SHOWPRINT");
                    }

                    //首次创建.
                    if (users == null || users.Count() == 0)
                    {
                        // On first submission the submitter becomes the only member. Their status
                        // is set to 已经签到 just below, so notifyCount is 0 and the record goes
                        // straight to review or completion.
                        users = new List<T_FO_CURRENT_CLASS_RECORD_USER>();
                        currUserRecord = new T_FO_CURRENT_CLASS_RECORD_USER()
                        {
                            CURRENT_CLASS_RECORD_ID = entity.ID,
                            USER_ID = currUser.Value,
                            ORG_ID = entity.ORG_ID,
                            USER_SHIFT_STATUS = (byte)T_UserShiftStatus.未签到
                        };
                        users.Add(currUserRecord);
                    }
                    else
                    {
                        // With an existing member list, the submitter's entry is the one whose
                        // USER_ID matches the session user.
                        currUserRecord = users.FirstOrDefault(t => t.USER_ID == currUser);
                    }
                    // A member who has already signed cannot submit again.
                    if (currUserRecord.USER_SHIFT_STATUS == (byte)T_UserShiftStatus.已经签到)
                    {
                        throw new Exception("已经交由班长审核,不能重复通知!");
                    }

                    currUserRecord.USER_SHIFT_STATUS = (byte)T_UserShiftStatus.已经签到;
                    //都通知.
                    int notifyCount = users.Count(t => t.USER_SHIFT_STATUS == (byte)T_UserShiftStatus.未签到);
                    if (notifyCount == 0)
                    {
                        // Only one handover record may exist for an on-duty record. An existing
                        // one blocks completion.
                        T_FO_CHANGE_SHIFT_RECORD model = GetEntity<T_FO_CHANGE_SHIFT_RECORD>(t => t.CURRENT_CLASS_RECORD_ID == entity.ID);
                        if (model != null)
                        {
                            throw new Exception("已创建交接班记录!");
                        }

                        // Review is needed only when the charge user is not the submitter and at
                        // least one of the four status fields is 异常. When the charge user submits
                        // the record themselves, abnormal statuses do not send it to review.
                        if (entity.CHARGE_USER_ID != currUser && (
                            (entity.CURRENT_CLASS_STATUS == (byte)T_CHENG_SHIFR_STATUS.异常
                            || entity.DEVICE_STATUS == (byte)T_CHENG_SHIFR_STATUS.异常
                            || entity.ENVIRONMENT_STATUS == (byte)T_CHENG_SHIFR_STATUS.异常)
                            || (entity.SUPPLIES_STATUS == (byte)T_ENVIRONMENT_SUPPLIES_STATUS.异常))) //班长审核受理情况有异常,确认完整性和正确性
                        {
                            entity.SHIFT_STATUS = (byte)T_ChangeShiftRecordStatus.等待指定的人员填写;
                            // An urgent review notice goes to the charge user on
                            // "FO005_SHOWPRINT", titled NAME plus "审核". It is due 1.5 hours after
                            // RECORD_DATE, so a record dated 08:00 is due at 09:30.
                            sendNotice = NotificationTaskService.InsertUserNoticeTaskModel(entity.NAME + "审核",
                                entity.ID,
                                entity.ORG_ID,
                                entity.CHARGE_USER_ID.Value,
                                GetEntity<T_FM_USER>(entity.CHARGE_USER_ID.Value).NAME,
                                DateTime.Now,
                                entity.RECORD_DATE.AddHours(1.5),
                                (byte)T_NoticeLevel.紧急, "FO005_SHOWPRINT");
                        }
                        else //班长审核受理情况无异常,直接交接班.
                        {
                            // With no review needed, the record is completed at once and stamped
                            // with the audit time.
                            entity.SHIFT_STATUS = (byte)T_ChangeShiftRecordStatus.正常完成;
                            entity.AUDIT_DATE = DateTime.Now;
                            //需要交班.
                            T_FM_CALENDAR_CLASS fmClass = GetEntity<T_FM_CALENDAR_CLASS>(t => t.CLASS_ID == entity.CLASS_ID);
                            if (fmClass != null)
                            {
                                Guid calendarID = fmClass.CALENDAR_ID;
                                // Only a non-deleted config row for the team is used. The
                                // exception fires when its calendar config navigation is not
                                // loaded.
                                T_FM_DEPARTMENT_CALENDAR_CONFIG_TEAM calendarConfigTeamModel = GetEntity<T_FM_DEPARTMENT_CALENDAR_CONFIG_TEAM>(t => t.TEAM_ID == entity.CLASS_TEAM_ID && t.IS_DELETED == false, new string[] { "Nav_DepartmentCalendarConfig" });
                                if (calendarConfigTeamModel.Nav_DepartmentCalendarConfig == null)
                                {
                                    throw new Exception("未找到排班数据!");
                                }
                                // When IS_HANDOVER is false, the record is completed and no
                                // handover record is created.
                                if (calendarConfigTeamModel.Nav_DepartmentCalendarConfig.IS_HANDOVER)
                                {
                                    BaseFilter filter = new BaseFilter(entity.ORG_ID);
                                    filter.SelectField = new string[] { "TEAM_ID", "PERSON_ID", "Nav_Person.Nav_Post", "Nav_Person.Nav_User", "Nav_DepartmentScheduling" };
                                    // Successors are the scheduling details whose scheduling ID
                                    // equals NEXT_CLASS_TEAM_ID and whose person holds the same
                                    // post as this record. Only same-post people of the next shift
                                    // take over.
                                    List<T_FM_DEPARTMENT_SCHEDULING_DETAIL> nextClassUsersAll = GetEntities<T_FM_DEPARTMENT_SCHEDULING_DETAIL>(i => i.DEPARTMENT_SCHEDULING_ID == entity.NEXT_CLASS_TEAM_ID
                                        && (i.Nav_Person.Nav_Post.ID == entity.DEPARTMENT_POST_ID), filter).ToList();
                                    if (nextClassUsersAll == null)
                                        ThrowError("050001");

                                    //查询交班人员信息
                                    if (nextClassUsersAll.Any())
                                    {
                                        // The handover record and its notices are committed inside
                                        // CreateChangeShiftRecord, before this method's own
                                        // commit.
                                        CreateChangeShiftRecord(entity, users, files, nextClassUsersAll);
                                    }
                                    else
                                    {
                                        // Without a successor, the remark is saved in place of a
                                        // handover record.
                                        entity.REMARK = "未能找到接班人员";
                                    }
                                }
                            }
                            else
                            {
                                if (addRecord)
                                {
                                    // Passing null for successors sends the handover notice to the
                                    // first member of the list.
                                    CreateChangeShiftRecord(entity, users, files, null);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Some members are still unsigned, so their existing notices are re-routed
                        // for signing instead of creating new ones.
                        BaseFilter noticeFilter = new BaseFilter(entity.ORG_ID);
                        // After a rejection, the other members' signing notices from the last 30
                        // days (form "FO005_SHOWPRINT", title containing "签到") are set back to
                        // unread.
                        if (entity.SHIFT_STATUS == (byte)T_ChangeShiftRecordStatus.被驳回)
                        {
                            notifications = GetEntities<T_FM_NOTIFICATION_TASK>(t => t.CREATE_TIME > DateTime.Now.AddDays(-30)
                            && t.SOURCE_FORMCODE == "FO005_SHOWPRINT" && t.SOURCE_DATA_ID == entity.ID && t.USER_ID != currUser
                            && t.NOTICE_TITLE.Contains("签到"), noticeFilter).ToList();
                            foreach (T_FM_NOTIFICATION_TASK notification in notifications)
                            {
                                notification.NOTICE_STATUS = (byte)T_NoticeStatus.未阅读;
                            }
                        }
                        else
                        {
                            // Otherwise the other members' unread "FO005" notices from the last 30
                            // days become signing notices. For example, title "X" becomes "X签到"
                            // and the form code becomes "FO005_SHOWPRINT".
                            notifications = GetEntities<T_FM_NOTIFICATION_TASK>(t => t.CREATE_TIME > DateTime.Now.AddDays(-30) && t.SOURCE_FORMCODE == "FO005"
                            && t.SOURCE_DATA_ID == entity.ID && t.NOTICE_STATUS == (byte)T_NoticeStatus.未阅读 && t.USER_ID != currUser, noticeFilter).ToList();
                            foreach (T_FM_NOTIFICATION_TASK notification in notifications)
                            {
                                notification.NOTICE_TITLE = notification.NOTICE_TITLE + "签到";
                                notification.SOURCE_FORMCODE = "FO005_SHOWPRINT";
                            }
                        }
                        // The record now waits for the remaining members. UserSignin finishes it
                        // when the last one signs.
                        entity.SHIFT_STATUS = (byte)T_ChangeShiftRecordStatus.等待指定的用户签到;
                    }
                }

                //去掉导航属性.

                entity.Nav_Users = null;
                // The child collections are cleared before the record update. The lists captured
                // earlier are saved explicitly in the commit.
                entity.Nav_Files = null;
                entity.Nav_LabourSupplies = null;
                // One commit covers the record, the submitter's member row, labour, files and all
                // notices gathered above.
                UnifiedCommit(() =>
                {
                    UpdateEntityNoCommit(entity);

                    // The submitter's member row is written here, including the row built on first
                    // submission.
                    if (currUserRecord != null) UpdateEntityNoCommit(currUserRecord);

                    if (labour != null && labour.Any()) BantchSaveEntityNoCommit(labour);

                    if (files != null && files.Any()) BantchSaveEntityNoCommit(files);

                    if (finishNotice != null) UpdateEntityNoCommit(finishNotice);

                    if (sendNotice != null) AddEntityNoCommit(sendNotice);

                    // These three columns cover both re-routing branches: the title and form code
                    // change, and the status reset.
                    if (notifications != null && notifications.Any()) BantchUpdateEntityNoCommit(notifications, new string[] { "NOTICE_TITLE", "SOURCE_FORMCODE", "NOTICE_STATUS" });

                });
                return true;
            });
        }
        /// <summary>
        /// 判断这个人是否可以提交
        /// </summary>
        [HttpPost, Route("GetCurrentClassRecord")]
        public JsonActionResult<bool> GetCurrentClassRecord([FromBody] T_FO_CURRENT_CLASS_RECORD entity)
        {
            // Returns true only when the logged-in user's member row on this record is still 未签到,
            // meaning they may still submit.
            return SafeExecute(() =>
            {
                BaseFilter orderFilter = new BaseFilter(AppContext.CurrentSession.OrgId);
                // Only the status column is selected, since that is all the check reads.
                orderFilter.SelectField = new string[] { nameof(T_FO_CURRENT_CLASS_RECORD_USER.USER_SHIFT_STATUS) };
                Guid? loginUserId = AppContext.CurrentSession.UserID;
                T_FO_CURRENT_CLASS_RECORD_USER currUser = GetEntities<T_FO_CURRENT_CLASS_RECORD_USER>(t => t.CURRENT_CLASS_RECORD_ID == entity.ID && t.USER_ID == loginUserId, orderFilter).FirstOrDefault();
                if (currUser.USER_SHIFT_STATUS == (byte)T_UserShiftStatus.未签到)
                {
                    return true;
                }
                return false;
            });
        }
        /// <summary>
        /// 班长通过
        /// </summary>
        [HttpPost, Route("ChargeUserAgree")]
        public JsonActionResult<bool> ChargeUserAgree([FromBody] T_FO_CURRENT_CLASS_RECORD entity)
        {
            // CODE "1" approves the record; any other value rejects it. Either way the charge
            // user's task is closed in the final commit.
            return SafeExecute(() =>
            {
                Guid? orgId = AppContext.CurrentSession.OrgId;
                // An empty task ID is rejected before anything is loaded, since the task is closed
                // at the end.
                if (entity.TaskID == Guid.Empty)
                {
                    throw new Exception("网络有问题!请刷新后重试!");
                }
                BaseFilter filter = new BaseFilter(orgId);
                // Members with their users, files and class are included so that approval can
                // build the handover record from storage.
                filter.Include = new string[] { "Nav_Users.Nav_User", nameof(T_FO_CURRENT_CLASS_RECORD.Nav_Files), nameof(T_FO_CURRENT_CLASS_RECORD.Nav_Class) };

                #region 预处理.

                T_FO_CURRENT_CLASS_RECORD currRecord = GetEntity<T_FO_CURRENT_CLASS_RECORD>(t => t.ID == entity.ID, filter);
                // The form code argument is an empty string here, unlike the calls in FullUpdate.
                T_FM_NOTIFICATION_TASK finishModel = NotificationTaskService.FOGetTaskFinishModel(entity.TaskID, entity.ID, "");
                T_FM_NOTIFICATION_TASK lastTask = null;
                List<T_FO_CURRENT_CLASS_RECORD_USER> currRecordUsers = null;
                #endregion
                if (entity.CODE.Equals("1"))
                {
                    // A record with no class is completed with the remark 手动创建. Its handover
                    // record has no successors, so the handover notice goes to the first member.
                    if (entity.CLASS_ID == null || entity.CLASS_ID == Guid.Empty)
                    {
                        //确认并通知.
                        currRecord.AUDIT_DATE = DateTime.Now;
                        currRecord.SHIFT_STATUS = (byte)T_ChangeShiftRecordStatus.正常完成;
                        currRecord.REMARK = "手动创建";
                        currRecord.AUDIT_OPINION = entity.AUDIT_OPINION;

                        List<T_FO_CURRENT_CLASS_RECORD_USER> users = currRecord.Nav_Users;
                        List<T_FO_CURRENT_CLASS_RECORD_FILE> files = currRecord.Nav_Files;
                        CreateChangeShiftRecord(currRecord, users, files, null);
                    }
                    else
                    {
                        //需要交班.
                        Guid calendarID = GetEntity<T_FM_CALENDAR_CLASS>(t => t.CLASS_ID == entity.CLASS_ID)?.CALENDAR_ID ?? Guid.Empty;
                        // Unlike the same lookups in FullUpdate and UserSignin, this one has no
                        // IS_DELETED condition.
                        T_FM_DEPARTMENT_CALENDAR_CONFIG_TEAM calendarConfigTeamModel = GetEntity<T_FM_DEPARTMENT_CALENDAR_CONFIG_TEAM>(t => t.TEAM_ID == currRecord.CLASS_TEAM_ID, new string[] { "Nav_DepartmentCalendarConfig" });
                        currRecord.AUDIT_DATE = DateTime.Now;
                        currRecord.SHIFT_STATUS = (byte)T_ChangeShiftRecordStatus.正常完成;
                        currRecord.AUDIT_OPINION = entity.AUDIT_OPINION;
                        // Approval sets the status and audit fields in every case. A handover
                        // record is added only when the team's calendar config has IS_HANDOVER
                        // set.
                        if (calendarConfigTeamModel.Nav_DepartmentCalendarConfig.IS_HANDOVER)
                        {
                            List<T_FO_CURRENT_CLASS_RECORD_USER> users = currRecord.Nav_Users;
                            List<T_FO_CURRENT_CLASS_RECORD_FILE> files = currRecord.Nav_Files;
                            //查询交班人员信息
                            BaseFilter filter2 = new BaseFilter(orgId);
                            filter2.SelectField = new string[] { "TEAM_ID", "PERSON_ID", "Nav_Person.Nav_Post", "Nav_Person.Nav_User", "Nav_DepartmentScheduling" };
                            // Successors are chosen by the same rule as in FullUpdate: next
                            // shift's scheduling ID and the same post.
                            List<T_FM_DEPARTMENT_SCHEDULING_DETAIL> nextClassUsersAll = GetEntities<T_FM_DEPARTMENT_SCHEDULING_DETAIL>(i => i.DEPARTMENT_SCHEDULING_ID == currRecord.NEXT_CLASS_TEAM_ID
                                && (i.Nav_Person.Nav_Post.ID == currRecord.DEPARTMENT_POST_ID), filter2).ToList();
                            if (nextClassUsersAll != null && nextClassUsersAll.Count > 0)
                            {
                                CreateChangeShiftRecord(currRecord, users, files, nextClassUsersAll);
                            }
                            else
                            {
                                currRecord.REMARK = "未能找到接班人员";
                            }
                        }
                    }
                }
                else
                {
                    // A rejection must carry an opinion.
                    if (string.IsNullOrEmpty(entity.AUDIT_OPINION))
                    {
                        throw new Exception("驳回时,请填写审核意见!");
                    }
                    // The review time is appended after a "<br/>" separator, so the stored opinion
                    // holds both the text and when it was given.
                    entity.AUDIT_OPINION = entity.AUDIT_OPINION + "<br/>" + "审核时间：" + DateTime.Now.ToString();
                    // This is a notice for the record, addressed to its last editor, that is no
                    // longer unread. It is reopened below with a "(驳回)" prefix and sent back to
                    // "FO005" so the editor can revise the record.
                    lastTask = GetEntity<T_FM_NOTIFICATION_TASK>(t => t.SOURCE_DATA_ID == currRecord.ID && (t.NOTICE_STATUS != (byte)T_NoticeStatus.未阅读) && t.USER_ID == currRecord.EDITOR_ID);
                    currRecordUsers = currRecord.Nav_Users;
                    //驳回
                    foreach (T_FO_CURRENT_CLASS_RECORD_USER u in currRecord.Nav_Users)
                    {
                        // Every member is reset to 未签到 so each must submit again. FullUpdate's
                        // rejected-status branch later reopens their signing notices.
                        u.USER_SHIFT_STATUS = (byte)T_UserShiftStatus.未签到;
                    }
                    lastTask.NOTICE_STATUS = (byte)T_NoticeStatus.未阅读;
                    lastTask.NOTICE_TITLE = "(驳回)" + lastTask.NOTICE_TITLE;
                    lastTask.SOURCE_FORMCODE = "FO005";
                    currRecord.AUDIT_DATE = DateTime.Now;
                    currRecord.SHIFT_STATUS = (byte)T_ChangeShiftRecordStatus.被驳回;
                    currRecord.AUDIT_OPINION = entity.AUDIT_OPINION;
                }
                UnifiedCommit(() =>
                {
                    #region 交接班通知
                    UpdateEntityNoCommit(finishModel);
                    UpdateEntityNoCommit(currRecord);
                    // Only the reject path sets currRecordUsers, so approval does not rewrite
                    // member rows.
                    if (currRecordUsers != null && currRecordUsers.Any()) BantchUpdateEntityNoCommit(currRecordUsers);
                    if (lastTask != null) UpdateEntityNoCommit(lastTask);
                    #endregion
                });
                return true;
            });
        }
        /// <summary>
        /// 用户签名知晓
        /// </summary>
        [HttpPost, Route("UserSignin")]
        public JsonActionResult<bool> UserSignin([FromBody] T_FO_CURRENT_CLASS_RECORD entity)
        {
            // Marks the caller as signed on the record. When no member is left unsigned, it makes
            // the same review-or-complete decision as FullUpdate, with the record reloaded from
            // storage.
            return SafeExecute(() =>
            {
                Guid? loginUserId = AppContext.CurrentSession.UserID;
                Guid? orgId = AppContext.CurrentSession.OrgId;
                #region 预处理

                // All member rows of the record are read. The caller's own row is then found by
                // the session user ID.
                IEnumerable<T_FO_CURRENT_CLASS_RECORD_USER> users = GetEntities<T_FO_CURRENT_CLASS_RECORD_USER>(t => t.CURRENT_CLASS_RECORD_ID == entity.ID, new BaseFilter(orgId));
                T_FO_CURRENT_CLASS_RECORD_USER currUser = users.FirstOrDefault(t => t.USER_ID == loginUserId);
                currUser.USER_SHIFT_STATUS = (byte)T_UserShiftStatus.已经签到;
                currUser.MODIFY_TIME = DateTime.Now;
                // Zero means nobody is left unsigned and the record moves to review or completion.
                // Otherwise only the caller's row and task are saved.
                int noSigninCount = users.Where(t => t.USER_SHIFT_STATUS == (byte)T_UserShiftStatus.未签到).Count();
                // The caller's task is closed with an empty form code, as in ChargeUserAgree.
                T_FM_NOTIFICATION_TASK finishNotice = NotificationTaskService.FOGetTaskFinishModel(entity.TaskID, entity.ID, "");
                T_FM_NOTIFICATION_TASK sendNotice = null;
                T_FO_CURRENT_CLASS_RECORD model = null;
                #endregion
                if (noSigninCount == 0)
                {
                    // Only ID and TaskID are read from the posted body. Every other field comes
                    // from this stored copy.
                    model = GetEntity<T_FO_CURRENT_CLASS_RECORD>(entity.ID.ToString());
                    // Unlike FullUpdate, there is no check on whether the charge user is the
                    // signer. Any abnormal status sends the record to review.
                    if ((model.CURRENT_CLASS_STATUS == (byte)T_CHENG_SHIFR_STATUS.异常
                        || model.DEVICE_STATUS == (byte)T_CHENG_SHIFR_STATUS.异常
                        || model.ENVIRONMENT_STATUS == (byte)T_CHENG_SHIFR_STATUS.异常)
                        || (model.SUPPLIES_STATUS == (byte)T_ENVIRONMENT_SUPPLIES_STATUS.异常))
                    {
                        model.SHIFT_STATUS = (byte)T_ChangeShiftRecordStatus.等待指定的人员填写;
                        sendNotice = NotificationTaskService.InsertUserNoticeTaskModel(model.NAME + "审核",
                            model.ID,
                            orgId,
                            model.CHARGE_USER_ID.Value,
                            GetEntity<T_FM_USER>(model.CHARGE_USER_ID.Value).NAME,
                            DateTime.Now,
                            model.RECORD_DATE.AddHours(1.5),
                            (byte)T_NoticeLevel.紧急, "FO005_SHOWPRINT");
                    }
                    else
                    {
                        model.SHIFT_STATUS = (byte)T_ChangeShiftRecordStatus.正常完成;
                        model.AUDIT_DATE = DateTime.Now;

                        //交班.
                        T_FM_CALENDAR_CLASS fmClass = GetEntity<T_FM_CALENDAR_CLASS>(t => t.CLASS_ID == model.CLASS_ID);
                        Guid calendarID = fmClass?.CALENDAR_ID ?? Guid.Empty;
                        // The same non-deleted team config lookup as in FullUpdate. Its
                        // IS_HANDOVER flag decides whether a handover record is built.
                        T_FM_DEPARTMENT_CALENDAR_CONFIG_TEAM calendarConfigTeamModel = GetEntity<T_FM_DEPARTMENT_CALENDAR_CONFIG_TEAM>(t => t.TEAM_ID == model.CLASS_TEAM_ID && t.IS_DELETED == false, new string[] { "Nav_DepartmentCalendarConfig" });
                        if (calendarConfigTeamModel.Nav_DepartmentCalendarConfig.IS_HANDOVER)
                        {
                            // Members and files are re-read from storage so the handover record
                            // reflects the saved state.
                            List<T_FO_CURRENT_CLASS_RECORD_USER> usersInfo = GetEntities<T_FO_CURRENT_CLASS_RECORD_USER>(t => t.CURRENT_CLASS_RECORD_ID == entity.ID, new BaseFilter(orgId)).ToList();
                            List<T_FO_CURRENT_CLASS_RECORD_FILE> files = GetEntities<T_FO_CURRENT_CLASS_RECORD_FILE>(t => t.CURRENT_CLASS_RECORD_ID == entity.ID, new BaseFilter(orgId)).ToList();
                            //查询交班人员信息
                            BaseFilter filter2 = new BaseFilter(model.ORG_ID);
                            filter2.SelectField = new string[] { "TEAM_ID", "PERSON_ID", "Nav_Person.Nav_Post", "Nav_Person.Nav_User", "Nav_DepartmentScheduling" };
                            List<T_FM_DEPARTMENT_SCHEDULING_DETAIL> nextClassUsersAll = GetEntities<T_FM_DEPARTMENT_SCHEDULING_DETAIL>(i => i.DEPARTMENT_SCHEDULING_ID == model.NEXT_CLASS_TEAM_ID
                                && (i.Nav_Person.Nav_Post.ID == model.DEPARTMENT_POST_ID), filter2).ToList();
                            if (nextClassUsersAll.Any())
                            {
                                CreateChangeShiftRecord(model, usersInfo, files, nextClassUsersAll);
                            }
                            else
                            {
                                model.REMARK = "未能找到接班人员";
                            }
                        }
                    }
                }
                // The caller's row, closed task, review notice and updated record are written
                // together.
                UnifiedCommit(() =>
                {
                    if (finishNotice != null) UpdateEntityNoCommit(finishNotice);
                    if (currUser != null) UpdateEntityNoCommit(currUser);
                    if (sendNotice != null) AddEntityNoCommit(sendNotice);
                    if (model != null) UpdateEntityNoCommit(model);
                });
                return true;
            });
        }
        /// <summary>
        /// 创建交班记录
        /// </summary>
        public void CreateChangeShiftRecord(T_FO_CURRENT_CLASS_RECORD currRecord,
            List<T_FO_CURRENT_CLASS_RECORD_USER> users,
            List<T_FO_CURRENT_CLASS_RECORD_FILE> files,
            List<T_FM_DEPARTMENT_SCHEDULING_DETAIL> nextClassUsersAll)
        {
            // Builds a handover record from an on-duty record: copied findings, handing-over
            // users, files, receiving users and "FO012" notices. It stores them in its own commit.
            T_FO_CHANGE_SHIFT_RECORD changeShiftRecord = new T_FO_CHANGE_SHIFT_RECORD();
            List<string> noticesPreStep = new List<string>();
            List<Guid> userIdsPreStep = new List<Guid>();
            List<string> noticesAfterStep = new List<string>();
            List<Guid> userIdsAfterStep = new List<Guid>();
            List<T_FM_NOTIFICATION_TASK> sendChangeNotice = null;

            changeShiftRecord.ID = Guid.NewGuid();
            // The name swaps "当班" for "交接班". For example, "...岗位当班工作记录" becomes "...岗位交接班工作记录".
            changeShiftRecord.NAME = currRecord.NAME.Replace("当班", "交接班");
            // These casts require DEPARTMENT_ID and DEPARTMENT_POST_ID to be set. A null value
            // throws InvalidOperationException.
            changeShiftRecord.DEPARTMENT_ID = (Guid)currRecord.DEPARTMENT_ID;
            changeShiftRecord.DEPARTMENT_POST_ID = (Guid)currRecord.DEPARTMENT_POST_ID;
            if (currRecord.CLASS_ID != null && currRecord.CLASS_ID != Guid.Empty)
            {
                changeShiftRecord.CLASS_ID = (Guid)currRecord.CLASS_ID;
            }
            // The device, current-class, environment and supplies findings are copied unchanged,
            // so the receiving shift sees the same statuses, questions and measures.
            changeShiftRecord.DEVICE_MEASURE = currRecord.DEVICE_MEASURE;
            changeShiftRecord.DEVICE_QUESTION = currRecord.DEVICE_QUESTION;
            changeShiftRecord.DEVICE_STATUS = currRecord.DEVICE_STATUS;
            changeShiftRecord.DEVICE_STORAGE = currRecord.DEVICE_STORAGE;

            changeShiftRecord.CURRENT_CLASS_STATUS = currRecord.CURRENT_CLASS_STATUS;
            changeShiftRecord.CURRENT_CLASS_QUESTION = currRecord.CURRENT_CLASS_QUESTION;
            changeShiftRecord.CURRENT_CLASS_MEASURE = currRecord.CURRENT_CLASS_MEASURE;

            changeShiftRecord.ENVIRONMENT_STATUS = currRecord.ENVIRONMENT_STATUS;
            changeShiftRecord.ENVIRONMENT_QUESTION = currRecord.ENVIRONMENT_QUESTION;
            changeShiftRecord.ENVIRONMENT_MEASURE = currRecord.ENVIRONMENT_MEASURE;
            changeShiftRecord.SUPPLIES_STATUS = currRecord.SUPPLIES_STATUS;
            changeShiftRecord.SUPPLIES_QUESTION = currRecord.SUPPLIES_QUESTION;
            changeShiftRecord.SUPPLIES_MEASURE = currRecord.SUPPLIES_MEASURE;

            changeShiftRecord.CURRENT_CLASS_RECORD_ID = currRecord.ID;
            changeShiftRecord.TEAM_ID = currRecord.CLASS_TEAM_ID;
            DateTime time = currRecord.RECORD_DATE;
            // A time whose text contains 23:59:59 is moved forward one second. For example,
            // 23:59:59 becomes 00:00:00 of the next day. The adjusted time also sets the notice
            // due time below.
            if (time.ToString().Contains("23:59:59"))
            {
                time = time.AddSeconds(1);
            }
            changeShiftRecord.CHANGE_SHIFT_TIME = Convert.ToDateTime(time);
            // The handover record starts as 草稿.
            changeShiftRecord.SHIFT_STATUS = (byte)T_ChangeShiftRecordStatus.草稿;
            changeShiftRecord.ORG_ID = currRecord.ORG_ID;
            List<T_FO_CHANGE_SHIFT_RECORD_PRE_USER> shiftRecordPreUsers = new List<T_FO_CHANGE_SHIFT_RECORD_PRE_USER>();
            // Every current member becomes a handing-over user already marked 已经签到, so users must
            // not be null.
            foreach (T_FO_CURRENT_CLASS_RECORD_USER user in users)
            {
                T_FO_CHANGE_SHIFT_RECORD_PRE_USER shiftRecordPreUser = new T_FO_CHANGE_SHIFT_RECORD_PRE_USER();
                shiftRecordPreUser.CHANGE_SHIFT_RECORD_ID = changeShiftRecord.ID;
                shiftRecordPreUser.USER_ID = user.USER_ID;
                shiftRecordPreUser.USER_SHIFT_STATUS = (byte)T_UserShiftStatus.已经签到;
                shiftRecordPreUser.ORG_ID = currRecord.ORG_ID;
                shiftRecordPreUsers.Add(shiftRecordPreUser);
            }
            List<T_FO_CHANGE_SHIFT_RECORD_FILE> shiftRecordFiles = new List<T_FO_CHANGE_SHIFT_RECORD_FILE>();
            if (files != null && files.Any())
            {
                foreach (T_FO_CURRENT_CLASS_RECORD_FILE file in files)
                {
                    T_FO_CHANGE_SHIFT_RECORD_FILE shiftRecordFile = new T_FO_CHANGE_SHIFT_RECORD_FILE();
                    shiftRecordFile.CHANGE_SHIFT_RECORD_ID = changeShiftRecord.ID;
                    shiftRecordFile.IMG_FILE_ID = file.IMG_FILE_ID;
                    shiftRecordFile.ORG_ID = currRecord.ORG_ID;
                    shiftRecordFiles.Add(shiftRecordFile);
                }
            }
            List<T_FO_CHANGE_SHIFT_RECORD_AFTER_USER> shiftRecordAfterUsers = new List<T_FO_CHANGE_SHIFT_RECORD_AFTER_USER>();
            //交给下个班次执行者.
            if (nextClassUsersAll != null && nextClassUsersAll.Any())
            {
                // For each successor, one receiving user is added as 未签到, and the four notice
                // lists each grow by one entry: the handover title, the new record's ID, the
                // successor's user ID and the successor's name.
                foreach (T_FM_DEPARTMENT_SCHEDULING_DETAIL nextClassUser in nextClassUsersAll)
                {
                    T_FO_CHANGE_SHIFT_RECORD_AFTER_USER shiftRecordAfterUser = new T_FO_CHANGE_SHIFT_RECORD_AFTER_USER();
                    shiftRecordAfterUser.CHANGE_SHIFT_RECORD_ID = changeShiftRecord.ID;
                    shiftRecordAfterUser.USER_ID = nextClassUser.Nav_Person.Nav_User.ID;
                    shiftRecordAfterUser.USER_SHIFT_STATUS = (byte)T_UserShiftStatus.未签到;
                    shiftRecordAfterUser.ORG_ID = currRecord.ORG_ID;
                    shiftRecordAfterUsers.Add(shiftRecordAfterUser);
                    noticesPreStep.Add(currRecord.NAME.Replace("当班", "交接班"));
                    userIdsPreStep.Add(changeShiftRecord.ID);
                    userIdsAfterStep.Add(shiftRecordAfterUser.USER_ID);
                    noticesAfterStep.Add(nextClassUser.Nav_Person.Nav_User.NAME);
                }
            }
            //直接交班.
            else
            {
                // With no successors, a single entry targets the first current member with an
                // empty name, so users must hold at least one entry.
                noticesPreStep.Add(currRecord.NAME.Replace("当班", "交接班"));
                userIdsPreStep.Add(changeShiftRecord.ID);
                userIdsAfterStep.Add(users.FirstOrDefault().USER_ID);
                noticesAfterStep.Add("");
            }
            // Builds one urgent "FO012" notice per list entry, due 1.5 hours after the adjusted
            // time. For example, a time of 00:00:00 gives a due time of 01:30.
            sendChangeNotice = NotificationTaskService.InsertUserNoticeTaskModels(noticesPreStep,
                userIdsPreStep,
                currRecord.ORG_ID,
                userIdsAfterStep,
                noticesAfterStep,
                DateTime.Now,
                time.AddHours(1.5),
                (byte)T_NoticeLevel.紧急, "FO012");

            // This commit runs before the calling endpoint's own UnifiedCommit.
            UnifiedCommit(() =>
            {
                #region 交接班记录
                if (changeShiftRecord != null)
                    AddEntityNoCommit(changeShiftRecord);
                if (shiftRecordAfterUsers != null && shiftRecordAfterUsers.Any())
                    BantchAddEntityNoCommit(shiftRecordAfterUsers);
                if (shiftRecordPreUsers != null && shiftRecordPreUsers.Any())
                    BantchAddEntityNoCommit(shiftRecordPreUsers);
                if (sendChangeNotice != null && sendChangeNotice.Any())
                    BantchAddEntityNoCommit(sendChangeNotice);
                if (shiftRecordFiles != null && shiftRecordFiles.Any())
                    BantchAddEntityNoCommit(shiftRecordFiles);
                #endregion
            });
        }
        /// <summary>
        /// 获取当班记录列表
        /// </summary>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_FO_CURRENT_CLASS_RECORD> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // The result stays empty unless one of the branches fills it.
            PagedActionResult<T_FO_CURRENT_CLASS_RECORD> result = new PagedActionResult<T_FO_CURRENT_CLASS_RECORD>();
            Guid? loginUserId = AppContext.CurrentSession.UserID;
            // The admin is the enabled user whose CODE contains "admin". Only that user's ID
            // grants the full list.
            Guid? adminUserId = GetEntity<T_FM_USER>(t => t.CODE.Contains("admin") && t.ENABLE_STATUS == (byte)T_EnableStatus.启用)?.ID;
            // A user holding either approval role is looked up. Anyone in that user's department
            // also sees every record.
            T_FM_USER orgUser = GetEntity<T_FM_USER>(t => t.Nav_ApproveRole.NAME == "安环部负责人" || t.Nav_ApproveRole.NAME == "安环部安全员");
            if (loginUserId == adminUserId || AppContext.CurrentSession.DepartmentID.Value == orgUser?.DEPARTMENT_ID)
            {
                // A null predicate applies no condition beyond the page filter.
                result = GetOrderPageEntities<T_FO_CURRENT_CLASS_RECORD>(null, pageFilter);
            }
            else
            {
                // The logged-in user's department and the session department are both passed on.
                // GetDepartmentIds receives departmentIds by ref and can add to it.
                Guid? departmentID = GetEntity<T_FM_USER>(t => t.ID == loginUserId && t.ENABLE_STATUS == (byte)T_EnableStatus.启用)?.DEPARTMENT_ID;
                List<Guid> deptIds = new List<Guid>();
                deptIds.Add(departmentID.Value);
                List<Guid> departmentIds = new List<Guid>() { AppContext.CurrentSession.DepartmentID.Value };
                DepartmentService.GetDepartmentIds(pageFilter.OrgId.Value, deptIds, ref departmentIds);
                if (departmentIds != null && departmentIds.Any())
                {
                    // Records are matched through their team's department. DEPARTMENT_ID is cast
                    // to Guid, so it must not be null.
                    result = GetOrderPageEntities<T_FO_CURRENT_CLASS_RECORD>(t => departmentIds.Contains((Guid)t.Nav_Team.DEPARTMENT_ID), pageFilter);
                }
                else result.Data = null;
            }
            return result;
        }
    }
}
