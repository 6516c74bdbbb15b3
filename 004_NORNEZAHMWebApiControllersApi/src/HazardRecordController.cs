/*
 * Handles the hazard-record workflow for T_HM_HAZARD_RECORD over HTTP, on top of generic list,
 * paging, update and delete actions from the base controller. FullUpdate saves a record with its
 * users, files and details. With PUBLISH set to "SaveAndNotify", it either sends a to-do notice to
 * each user still 未完成 or finishes the record at once through an approval. PersonalAgree marks the
 * caller's rows done, and the last agreement finishes the record. RejectUpdate resets the users,
 * marks the record 已驳回 and notifies the note taker. GetHazardRecord and GetRejectContent are
 * read-only checks that the client uses between these steps.
 */
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.BaseData.Domain.IServices;
using AppContext = NORNEZA.Infrastructure.Api.AppContext;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    /// <summary>
    /// Both route prefixes map to the same actions, so a client may call either.
    /// </summary>
    [Route("api/HM/HMHazardRecord")]
    [Route("api/HM/HazardRecord")]
    public class HazardRecordController : AuthorizeApiController<T_HM_HAZARD_RECORD>
    {
        /// <summary>
        /// Creates the per-user to-do notices and closes the caller's current task.
        /// </summary>
        private IFMNotificationTaskService NotificationTaskService { get; set; }
        /// <summary>
        /// Writes the "HM100" approval that closes a record, together with the writes passed to it
        /// as a callback.
        /// </summary>
        private IFMFlowPermitService MFlowPermitService { get; set; }
        /// <summary>
        /// Resolves approval callbacks and rejections against T_PF_APPROVE data.
        /// </summary>
        private IPFApproveCallBackService ApproveCallBackService { get; set; }
        public HazardRecordController(IFMNotificationTaskService notificationTaskService, IFMFlowPermitService mFlowPermitService, IPFApproveCallBackService approveCallBackService)
        {
            NotificationTaskService = notificationTaskService;
            MFlowPermitService = mFlowPermitService;
            ApproveCallBackService = approveCallBackService;
        }
        /// <summary>
        /// A plain save if PUBLISH is anything other than "SaveAndNotify"; otherwise it also starts
        /// or completes the confirmation round.
        /// </summary>
        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_HM_HAZARD_RECORD entity)
        {
            return SafeExecute(() =>
            {
                // The child lists are held in locals and cleared from the entity, so the parent
                // update and each child list are written by their own calls inside one commit.
                List<T_HM_HAZARD_RECORD_USER>? users = entity.Nav_Users;
                List<T_HM_HAZARD_RECORD_FILE>? files = entity.Nav_Files;
                List<T_HM_HAZARD_RECORD_DETAIL>? details = entity.Nav_Details;
                entity.Nav_Users = null;
                entity.Nav_Files = null;
                entity.Nav_Details = null;
                List<T_FM_NOTIFICATION_TASK>? sendNotices = null;
                T_FM_NOTIFICATION_TASK? finishNotice = null;
                if (entity.PUBLISH != null && entity.PUBLISH.Equals("SaveAndNotify"))
                {
                    // Stays WaitProcess only when someone still has to confirm; the else branch
                    // overrides it to Finish.
                    entity.STATUS = FOPreMeetingStatusEnum.WaitProcess;
                    var sendVals = new List<string> { };
                    var users_ids = new List<Guid>();
                    var users_names = new List<string>();
                    var taskIds = new List<Guid>();
                    // The "SaveAndNotify" path reads users without a null check, so it expects
                    // Nav_Users to be sent.
                    var usersWait = users.Where(t => t.DEAL_STATUS == FOUserShiftStatusEnum.未完成);
                    if (usersWait.Count() > 0)
                    {
                        var fmusers = GetEntities<T_FM_USER>(null, new BaseFilter(entity.ORG_ID));
                        // Distinct keeps a user listed twice from getting two notices; the four
                        // lists are filled in step, one entry per user, each task pointing at this
                        // record.
                        var waitUserIds = users.Where(t => t.DEAL_STATUS == FOUserShiftStatusEnum.未完成).Select(t => t.USER_ID).Distinct();
                        foreach (var user in waitUserIds)
                        {
                            var fmuser = fmusers.Where(t => t.ID == user).FirstOrDefault();
                            users_ids.Add(user);
                            users_names.Add(fmuser.NAME);
                            sendVals.Add("职业危害辨识记录待确认");
                            taskIds.Add(entity.ID);
                        }

                        // The deadline is built from tomorrow's short date plus " 23:59:59", so a
                        // save at any hour of a day is due at the last second of the next day.
                        sendNotices = NotificationTaskService.InsertUserNoticeTaskModels(sendVals, taskIds, entity.ORG_ID, users_ids, users_names, DateTime.Now, DateTime.Parse(DateTime.Now.AddDays(1).ToShortDateString() + " 23:59:59"), 1, "HM099_SHOWPRINT");
                        // Closes the task the note taker opened this page from (entity.TaskID), so
                        // it leaves their to-do list once the notices go out.
                        finishNotice = NotificationTaskService.FOGetTaskFinishModel(entity.TaskID, entity.ID, "HM099_SHOWPRINT");

                    }
                    else
                    {
                        // No one is pending, so the record finishes at once; APPROVECODE is the
                        // current time as 14 digits (yyyyMMddHHmmss), and this approval is written
                        // before UnifiedCommit runs.
                        entity.STATUS = FOPreMeetingStatusEnum.Finish;
                        entity.APPROVECODE = DateTime.Now.ToString("yyyyMMddHHmmss");
                        MFlowPermitService.InsertApprove(entity.APPROVECODE, "HM100", "", entity.ID, "HM099_SHOWPRINT"
                            , entity.TaskID, true, () =>
                            {
                            }
                        , null, entity.NOTE_TAKER_ID, null, null, null, "HM099_SHOWPRINT");
                    }

                }
                // The record, children and notices go into one commit; empty or null lists are
                // skipped, not saved as empty.
                UnifiedCommit(() =>
                {
                    if (entity != null)
                        UpdateEntityNoCommit(entity);
                    if (users != null && users.Any())
                        BantchSaveEntityNoCommit(users);
                    if (files != null && files.Any())
                        BantchSaveEntityNoCommit(files);
                    if (details != null && details.Any())
                        BantchSaveEntityNoCommit(details);
                    if (sendNotices != null && sendNotices.Any())
                        BantchSaveEntityNoCommit(sendNotices);
                    if (finishNotice != null)
                        UpdateEntityNoCommit(finishNotice);
                });


                return true;
            });
        }

        /// <summary>
        /// Reports whether the caller may confirm: true only while the record is WaitProcess and
        /// the caller has a row in it with DEAL_STATUS 0.
        /// </summary>
        [HttpPost]
        [Route("GetHazardRecord")]
        public JsonActionResult<bool> GetHazardRecord([FromBody] T_HM_HAZARD_RECORD entity)
        {
            return SafeExecute(() =>
            {

                var record = GetEntity<T_HM_HAZARD_RECORD>(entity.ID.ToString());
                if (record.STATUS != FOPreMeetingStatusEnum.WaitProcess)
                    return false;

                var sessionOrgId = AppContext.CurrentSession.OrgId;
                var userId = AppContext.CurrentSession.UserID;
                // The empty BaseFilter puts no organisation on this count, unlike the other
                // queries here that pass an org id.
                var iuserCount = GetCount<T_HM_HAZARD_RECORD_USER>(t => t.RECORD_ID == entity.ID
                    && t.USER_ID == userId && (int)t.DEAL_STATUS == 0, new BaseFilter());

                if (iuserCount > 0)
                {
                    return true;
                }

                return false;
            });
        }
        //同意
        [HttpPost]
        [Route("PersonalAgree")]
        public JsonActionResult<bool> PersonalAgree([FromBody] T_HM_HAZARD_RECORD entity)
        {
            // Every row for the caller on this record is set to 已完成, so a user listed twice
            // confirms once.
            return SafeExecute(() =>
            {

                var sessionOrgId = AppContext.CurrentSession.OrgId;
                var userId = AppContext.CurrentSession.UserID;
                var taskid = entity.TaskID;

                var users = GetEntities<T_HM_HAZARD_RECORD_USER>(t => t.RECORD_ID == entity.ID, new BaseFilter(sessionOrgId));
                var currUsers = users.Where(t => t.USER_ID == userId);
                foreach (var user in currUsers)
                {
                    user.DEAL_STATUS = FOUserShiftStatusEnum.已完成;
                    user.MODIFY_TIME = DateTime.Now;
                }

                // This counts the same objects that were just changed, so the caller's rows
                // already count as done; with three users and one still pending besides the
                // caller, the count is 1 and only the caller's task is closed.
                var remainUserCount = users.Count(t => t.DEAL_STATUS == FOUserShiftStatusEnum.未完成);
                if (remainUserCount == 0)
                {
                    // The record is reloaded from storage, so the client's copy of the fields is
                    // ignored and only STATUS is written.
                    entity = GetEntity<T_HM_HAZARD_RECORD>(entity.ID.ToString());
                    entity.STATUS = FOPreMeetingStatusEnum.Finish;
                    // The last confirmation writes the closing approval; the callback limits the
                    // updates to DEAL_STATUS, MODIFY_TIME and STATUS.
                    MFlowPermitService.InsertApprove(DateTime.Now.ToString("yyyyMMddHHmmss"), "HM100", "", entity.ID, "HM099_SHOWPRINT", taskid, true, () =>
                    {
                        if (currUsers != null)
                            BantchUpdateEntityNoCommit(currUsers, new string[] { "DEAL_STATUS", "MODIFY_TIME" });

                        if (entity != null)
                            UpdateEntityNoCommit(entity, new string[] { "STATUS" });

                    }, liableUserId: entity.LIABLE_USER_ID);
                }
                else
                {
                    // Others are still pending: this closes the caller's notice and saves their
                    // rows, leaving the record WaitProcess.
                    NotificationTaskService.NotificationTaskFinish(taskid, () =>
                    {
                        if (currUsers != null)
                            BantchUpdateEntityNoCommit(currUsers, new string[] { "DEAL_STATUS", "MODIFY_TIME" });
                    });
                }
                return true;
            });
        }
        //通知栏代办进入
        [HttpGet]
        [Route("PersonalApprove")]
        public JsonActionResult<bool> PersonalApprove(string? id)
        {
            return SafeExecute(() =>
            {
                // Passes the route to the generic callback handler, which decides the result for
                // the approval id.
                return ApproveCallBackService.CallBack("HM/HMHazardRecord/PersonalApprove", id);
            });
        }
        /// <summary>
        /// Runs when the closing approval is rejected; entity.DATA_ID is the hazard record id.
        /// </summary>
        [HttpPost]
        [Route("RejectUpdate")]
        public JsonActionResult<bool> RejectUpdate([FromBody] T_PF_APPROVE entity)
        {
            return SafeExecute(() =>
            {

                T_PF_APPROVE? approveApprovalRecord = null;
                List<T_PF_APPROVE_DETAIL>? approveApprovalDetailRecord = null;
                T_FM_NOTIFICATION_TASK? noteApprovalRecord = null;
                var approveReceiveUserName = string.Empty;
                // GetApproject fills the ref values and returns false if the rejection could not
                // be applied; the handler then throws, so nothing below is written.
                var approject = ApproveCallBackService.GetApproject(entity, ref approveApprovalRecord, ref approveApprovalDetailRecord, ref noteApprovalRecord, ref approveReceiveUserName);


                if (!approject)
                    throw new Exception("驳回失败！");
                var record = GetEntity<T_HM_HAZARD_RECORD>(entity.DATA_ID, new string[] { nameof(T_HM_HAZARD_RECORD.Nav_NoteTaker) });
                // The note taker is left out, so only the other users go back to 未完成 for the next
                // round.
                var recordUsers = GetEntities<T_HM_HAZARD_RECORD_USER>(t => t.RECORD_ID == entity.DATA_ID&&t.USER_ID!=record.NOTE_TAKER_ID, new BaseFilter(record.ORG_ID));
                foreach (var user in recordUsers)
                {
                    user.DEAL_STATUS = FOUserShiftStatusEnum.未完成;
                }
                record.STATUS = FOPreMeetingStatusEnum.已驳回;
                // A single notice goes to the note taker with the same next-day 23:59:59 deadline,
                // opening OpenPageConstant.HM100RESULTEPAGE; it requires NOTE_TAKER_ID to be set
                // and Nav_NoteTaker to be loaded.
                T_FM_NOTIFICATION_TASK sendNotice = NotificationTaskService.InsertUserNoticeTaskModel("职业危害辨识记录-驳回", entity.DATA_ID, record.ORG_ID, record.NOTE_TAKER_ID.Value, record.Nav_NoteTaker.NAME, DateTime.Now, DateTime.Parse(DateTime.Now.AddDays(1).ToShortDateString() + " 23:59:59"), 0, OpenPageConstant.HM100RESULTEPAGE);
                UnifiedCommit(() =>
                {
                    if (record != null)
                        UpdateEntityNoCommit(record);
                    if (sendNotice != null)
                        AddEntityNoCommit(sendNotice);
                    if (recordUsers.Any())
                        BantchSaveEntityNoCommit(recordUsers);
                });
                return true;
            });
        }

        /// <summary>
        /// Builds the text that shows who rejected the record and why; it returns an empty string
        /// when no rejection is found.
        /// </summary>
        [HttpPost]
        [Route("GetRejectContent")]
        public JsonActionResult<string> GetRejectContent([FromBody] T_HM_HAZARD_RECORD entity)
        {
            return SafeExecute(() =>
            {
                string str = string.Empty;
                var sessionOrgId = AppContext.CurrentSession.OrgId;
                BaseFilter baseFilter = new BaseFilter(sessionOrgId);
                baseFilter.SelectField = new List<string>() { "Nav_ApproveDetails" };

                // Only the newest approval by CREATE_TIME is checked, so rejections from earlier
                // rounds are not shown.
                var approve = GetEntities<T_PF_APPROVE>(t => t.DATA_ID == entity.ID, baseFilter)
                    .OrderByDescending(m => m.CREATE_TIME).FirstOrDefault();
                if (approve != null && approve.Nav_ApproveDetails.Any())
                {
                    // Only the first detail with the 驳回 status is used, even if several nodes
                    // rejected.
                    var detail = approve.Nav_ApproveDetails.FirstOrDefault(t => t.NODE_APPROVE_STATUS == (int)ApproveStatus.驳回);
                    if (detail != null)
                    {
                        T_FM_USER? fM_USER = GetEntity<T_FM_USER>(t => t.ID == detail.APPROVE_USER_ID);
                        // If the approving user cannot be found, the name part is empty and the
                        // text starts with "驳回，内容：".
                        str = fM_USER?.NAME + "驳回，内容：" + detail.CONTEXT;
                    }

                }
                return str;
            });
        }


        /// <summary>
        /// The remaining actions pass straight to the base controller's generic helpers, with no
        /// workflow logic of their own.
        /// </summary>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_HAZARD_RECORD>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_HAZARD_RECORD>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_HAZARD_RECORD> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_HAZARD_RECORD> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// Delete and BatchDelete use the real-delete helpers, with ids passed as query-string
        /// values.
        /// </summary>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return WitRealDelete(id);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_HM_HAZARD_RECORD entity)
        {
            return WitUpdate(entity);
        }
        /// <summary>
        /// A null body passes null Data on to the batch helper.
        /// </summary>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_HAZARD_RECORD> entity)
        {
            return WitBantchUpdate(entity?.Data);
        }

        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return WitRealBatchDelete(ids);
        }

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_HM_HAZARD_RECORD> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }


    }
}
