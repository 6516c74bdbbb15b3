/*
 * Serves HTTP endpoints for pre-shift meeting records: completing and publishing a record,
 * checking whether the caller still has to sign it, signing it, and paging through records by
 * department. FullUpdate validates the posted record and fills in its department, user, team and
 * name. It then reconciles department scheduling details with the attendee list and, when RATE is
 * "SaveAndNotify", publishes the record and builds sign-in notification tasks. PersonalAgree marks
 * the caller's attendee rows as signed and finishes the record once nobody is pending. It then
 * passes the record and the caller's rows to GetAutoNext, which uses InsertJob and
 * InsertEventRecord to build license jobs, job event records and their notices. Both write
 * endpoints first gather every entity in memory and then persist them together inside one
 * UnifiedCommit call.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.FO;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using AppContext = NORNEZA.Infrastructure.Api.AppContext;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums;

namespace NORNEZA.FO.WebApi.Controllers.Api.FO
{
    /// <summary> 班前会记录表 </summary>
    [Route("api/FO/FOPreShiftMeetingRecord")]
    public class PreShiftMeetingRecordController : AuthorizeApiController<T_FO_PRE_SHIFT_MEETING_RECORD>
    {
        /// <summary>编码规则 </summary>
        private IPFCodeRuleService CodeRuleService { get; set; }
        /// <summary>系统通知 </summary>
        private IFMNotificationTaskService NotificationTaskService { get; set; }
        /// <summary> 部门 </summary>
        private IFMDepartmentService DepartmentService { get; set; }
        /// <summary> 构造方法  </summary>
        public PreShiftMeetingRecordController(IPFCodeRuleService coderuleService,
                                               IFMNotificationTaskService notificationTaskService,
                                               IFMDepartmentService departmentService)
        {
            // Injected services are kept for later calls: CodeRuleService generates serial codes
            // in InsertJob and InsertEventRecord, NotificationTaskService builds and finishes
            // tasks, and DepartmentService widens the department list in OrderPaged.
            this.CodeRuleService = coderuleService;
            this.NotificationTaskService = notificationTaskService;
            this.DepartmentService = departmentService;
        }
        #region

        /// <summary> 完善记录 </summary>
        [HttpPost, Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_FO_PRE_SHIFT_MEETING_RECORD entity)
        {
            // The body runs inside SafeExecute. Each validation below rejects the request by
            // throwing an exception carrying its message.
            return SafeExecute(() =>
            {
                // This is a deferred LINQ query over the posted list, captured before Nav_Users is
                // cleared. Each later enumeration re-runs the filter over the same row objects, so
                // DEAL_STATUS changes made further down are still present when the rows are saved
                // in the commit.
                IEnumerable<T_FO_PRE_SHIFT_MEETING_RECORD_USER> users = entity.Nav_Users.Where(t => t.USER_ID != Guid.Empty);
                List<T_FO_PRE_SHIFT_MEETING_RECORD_FILE> files = entity.Nav_Files;
                // Detaching the collections keeps them out of the record passed to
                // UpdateEntityNoCommit. Users and files are saved by their own batch calls
                // instead.
                entity.Nav_Users = null;
                entity.Nav_Files = null;
                var userID = AppContext.CurrentSession.UserID;

                T_FM_NOTIFICATION_TASK finishNotice = null;
                List<T_FM_NOTIFICATION_TASK> sendNotices = null;
                // The stored copy is read so the status check does not rely only on what the
                // client sent.
                var storedRecord = GetEntity<T_FO_PRE_SHIFT_MEETING_RECORD>(entity.ID.ToString());
                // Rejects the request when either the posted or the stored status is 已发布 or
                // beyond. A record published once cannot come through this path again, even if the
                // client resends it with an older status.
                if (entity.PRE_MEETING_STATUS >= FOPreMeetingStatusEnum.已发布 || (storedRecord != null && storedRecord.PRE_MEETING_STATUS >= FOPreMeetingStatusEnum.已发布))
                {
                    throw new Exception("你已提交,请勿重复提交!");
                }
                // Only attendee rows not flagged IS_DELETED count. A list whose rows are all
                // flagged deleted is rejected the same way as an empty list.
                if (users == null || users.Count(t => t.IS_DELETED == false) == 0) throw new Exception("通知人员不能为空");

                //部门
                if (entity.DEPARTMENT_ID == null)
                {
                    //获取当前登录人的所属部门
                    var userModel = GetEntity<T_FM_USER>(t => t.ID == userID);
                    // The department defaults to the caller's own department. It stays null when
                    // no user row is found.
                    if (userModel != null) entity.DEPARTMENT_ID = userModel.DEPARTMENT_ID;
                }

                if (entity.USER_ID == null)
                {
                    // The record's owner defaults to the calling user. That ID is also used in the
                    // duplicate check below.
                    entity.USER_ID = userID;
                }
                // Holds the team name, which goes into the generated NAME and into the sign-in
                // notification title.
                var temaName = "";
                // When TEAM_ID is given, only the team's name is looked up. Otherwise the first
                // team found for the record's department is taken, and its ID is written back onto
                // the record.
                if (entity.TEAM_ID != null)
                    temaName = GetEntity<T_FM_TEAM>(entity.TEAM_ID.ToString()).NAME;
                else
                {
                    //根据班组Id查询班组
                    T_FM_TEAM team = GetEntity<T_FM_TEAM>(t => t.DEPARTMENT_ID == entity.DEPARTMENT_ID);
                    entity.TEAM_ID = team.ID;
                    temaName = team.NAME;
                }
                //名称
                if (entity.NAME == null) entity.NAME = DateTime.Now.Date.ToString("yyyyMMdd") + temaName + "-班前会议";
                // The duplicate check counts records in the same org that are past 草稿 and share
                // NAME, CLASS_ID and USER_ID. A generated NAME is today's date in yyyyMMdd form
                // followed by the team name and "-班前会议", so a second non-draft meeting for the
                // same owner, class and team on the same day hits this.
                int number = GetCount<T_FO_PRE_SHIFT_MEETING_RECORD>(t => t.NAME == entity.NAME && t.PRE_MEETING_STATUS > FOPreMeetingStatusEnum.草稿 && t.CLASS_ID == entity.CLASS_ID && t.USER_ID == entity.USER_ID, new BaseFilter(entity.ORG_ID));
                // Any match rejects the whole update before anything is written.
                if (number > 0) throw new Exception("检测到班前会议数据重复，请联系管理员!");

                //定义的集合
                List<T_FM_DEPARTMENT_SCHEDULING_DETAIL> addSchedulings = new List<T_FM_DEPARTMENT_SCHEDULING_DETAIL>();
                // Both scheduling lists start empty. When the record has no
                // DEPARTMENT_SCHEDULING_ID they stay empty, and the commit skips the delete and
                // add calls.
                List<Guid> delSchedulings = new List<Guid>();

                // Scheduling details are kept in step with the attendee list only when the record
                // is linked to a department schedule.
                if (entity.DEPARTMENT_SCHEDULING_ID != null)
                {
                    //获取以前的值班人员数据
                    var oldSchedulings = GetEntities<T_FM_DEPARTMENT_SCHEDULING_DETAIL>(t => t.DEPARTMENT_SCHEDULING_ID == entity.DEPARTMENT_SCHEDULING_ID, new BaseFilter(entity.ORG_ID), "Nav_Person.Nav_User");
                    // Attendees flagged IS_DELETED have their scheduling rows removed further
                    // down.
                    IEnumerable<Guid> delUsers = users.Where(t => t.IS_DELETED == true).Select(t => t.USER_ID);
                    // Only attendee rows created after the record itself are candidates for new
                    // scheduling rows. Rows created with the record are assumed to match the
                    // schedule already.
                    IEnumerable<Guid> curUsers = users.Where(t => t.CREATE_TIME > entity.CREATE_TIME).Select(t => t.USER_ID);
                    foreach (var user in curUsers)
                    {
                        // Matches through Nav_Person.Nav_User, which the "Nav_Person.Nav_User"
                        // include on the query above loads. An attendee who already has a
                        // scheduling row is skipped.
                        var memberModel = oldSchedulings.FirstOrDefault(t => t.Nav_Person.Nav_User.ID == user);
                        if (memberModel == null)
                        {
                            // A new scheduling detail is built for the user's PERSON_ID under the
                            // record's schedule and org. The detail is only added at commit time.
                            T_FM_DEPARTMENT_SCHEDULING_DETAIL model = new T_FM_DEPARTMENT_SCHEDULING_DETAIL();
                            model.PERSON_ID = GetEntity<T_FM_USER>(t => t.ID == user).PERSON_ID.Value;
                            model.DEPARTMENT_SCHEDULING_ID = entity.DEPARTMENT_SCHEDULING_ID.Value;
                            model.ORG_ID = entity.ORG_ID;
                            addSchedulings.Add(model);
                        }
                    }

                    //获取所有的值班id
                    delSchedulings = oldSchedulings.Where(t => delUsers.Contains(t.Nav_Person.Nav_User.ID)).Select(t => t.ID).ToList();
                }

                // Publishing and notification happen only when RATE equals "SaveAndNotify". Any
                // other value just saves the record and its children.
                if (entity.RATE.Equals("SaveAndNotify"))
                {
                    DateTime currDate = DateTime.Now;
                    // Submission opens 15 minutes before START_TIME. Example: with START_TIME
                    // 08:00, a submit at 07:40 fails because 07:45 >= 07:40, while a submit at
                    // 07:50 passes. A START_TIME of DateTime.MinValue means no start time, and the
                    // check is skipped.
                    if (entity.START_TIME != DateTime.MinValue && entity.START_TIME.AddMinutes(-15) >= currDate)
                        throw new Exception("班前会议需等到" + entity.START_TIME.AddMinutes(-15).ToString() + "后提交!");

                    // MEETING_TIME is the actual submission time. Its date is used in the notice
                    // title built below.
                    entity.MEETING_TIME = currDate;
                    entity.PRE_MEETING_STATUS = FOPreMeetingStatusEnum.已发布;

                    // The caller's own pending rows are set to DEAL_STATUS 1, so the submitter
                    // counts as signed. These are the same objects saved by the batch save in the
                    // commit.
                    var currUsers = users.Where(t => t.USER_ID == userID && t.DEAL_STATUS == 0);
                    foreach (var i in currUsers)
                    {
                        i.DEAL_STATUS = 1;
                    }

                    #region 发送任务通知
                    //确认人
                    string messageUserName = temaName + entity.MEETING_TIME.Date.ToString("yyyyMMdd") + "-班前会议签到";
                    // Every other attendee not flagged deleted receives a sign-in task.
                    var noChargeUsers = users.Where(i => i.USER_ID != userID && i.IS_DELETED == false).Select(t => t.USER_ID);
                    BaseFilter userBase = new BaseFilter(entity.ORG_ID);
                    // SelectField limits the loaded user columns to ID and NAME, which is all the
                    // name list needs.
                    userBase.SelectField = new[] { "ID", "NAME" };
                    var usersAll = GetEntities<T_FM_USER>(t => noChargeUsers.Contains(t.ID), userBase);
                    List<Guid> noticesUserIds = new List<Guid>();
                    List<string> UserNames = new List<string>();

                    // Builds two lists in the same order, one of IDs and one of matching names,
                    // which InsertUserNoticeTaskModels takes side by side. A user appearing in two
                    // attendee rows appears twice in both lists.
                    foreach (var user in noChargeUsers)
                    {
                        noticesUserIds.Add(user);
                        UserNames.Add(usersAll.FirstOrDefault(t => t.ID == user).NAME);
                    }

                    // With no other attendees there is nobody left to sign. The status then goes
                    // straight to Finish instead of stopping at 已发布.
                    if (noChargeUsers.Count() == 0) entity.PRE_MEETING_STATUS = FOPreMeetingStatusEnum.Finish;

                    // The sign-in deadline is one hour after START_TIME. When no start time is
                    // set, it is one hour after now.
                    DateTime end = DateTime.Now.AddHours(1);
                    if (entity.START_TIME != DateTime.MinValue) end = entity.START_TIME.AddHours(1);
                    // The sign-in tasks point at the record's ID with form code FO003_SHOWPRINT.
                    // They are added in the commit.
                    sendNotices = NotificationTaskService.InsertUserNoticeTaskModels(messageUserName, entity.ID, entity.ORG_ID,
                        noticesUserIds, UserNames, DateTime.Now, end, baseformcode: "FO003_SHOWPRINT");

                    //删除任务中心之前进行中的一条数据
                    Guid taskId = entity.TaskID;
                    // When the client sends no TaskID, the code looks for the caller's unhandled
                    // FO003 task on this record, so that the task can be closed.
                    if (taskId == Guid.Empty)
                    {
                        var model = GetEntity<T_FM_NOTIFICATION_TASK>(i => i.SOURCE_DATA_ID == entity.ID && i.USER_ID == userID && i.NOTICE_STATUS == DataHelper.GetInt(FMNoticeStatusEnum.未办理)
                        && i.SOURCE_FORMCODE == "FO003");
                        if (model != null)
                        {
                            taskId = model.ID;
                        }
                    }
                    // The task to close is turned into a finished model by the service. It is
                    // written with UpdateEntityNoCommit in the commit.
                    if (taskId != Guid.Empty)
                    {
                        finishNotice = NotificationTaskService.FOGetTaskFinishModel(taskId, entity.ID, baseformcode: "FO003_SHOWPRINT");
                    }
                    #endregion
                }
                // Every write is queued and then committed together: the record, attendees, files,
                // the finished task, new tasks, scheduling deletes, and scheduling adds, in that
                // order.
                UnifiedCommit(() =>
                {
                    if (entity != null) UpdateEntityNoCommit(entity);
                    // Enumerating users here re-runs the deferred filter on the original rows,
                    // including the DEAL_STATUS changes made in the publishing branch.
                    if (users.Any()) BantchSaveEntityNoCommit(users);
                    if (files != null && files.Any()) BantchSaveEntityNoCommit(files);
                    if (finishNotice != null) UpdateEntityNoCommit(finishNotice);
                    if (sendNotices != null && sendNotices.Any()) BantchAddEntityNoCommit(sendNotices);
                    // Scheduling rows are deleted by ID before new ones are added for attendees
                    // who joined later.
                    if (delSchedulings.Any()) BantchDeleteEntityNoCommit<T_FM_DEPARTMENT_SCHEDULING_DETAIL>(delSchedulings);
                    if (addSchedulings.Any()) BantchAddEntityNoCommit(addSchedulings);
                });
                return true;
            });
        }

        /// <summary> 班前会记录表 </summary>
        [HttpPost, Route("GetPreShiftMeetingRecord")]
        public JsonActionResult<bool> GetPreShiftMeetingRecord([FromBody] T_FO_PRE_SHIFT_MEETING_RECORD entity)
        {
            // Returns true only when the record is 已发布 and the caller still has at least one row
            // with DEAL_STATUS 0. A draft or Finish record returns false, and so does a caller who
            // has already signed.
            return SafeExecute(() =>
            {
                T_FO_PRE_SHIFT_MEETING_RECORD model = GetEntity<T_FO_PRE_SHIFT_MEETING_RECORD>(entity.ID.ToString());
                if (model.PRE_MEETING_STATUS != FOPreMeetingStatusEnum.已发布) return false;
                var userID = AppContext.CurrentSession.UserID;

                // The count is limited to the session's org and to this record's attendee rows.
                var currUsers = GetCount<T_FO_PRE_SHIFT_MEETING_RECORD_USER>(t => t.PRE_SHIFT_MEETING_RECORD_ID == entity.ID && t.USER_ID == userID && t.DEAL_STATUS == 0, new BaseFilter(AppContext.CurrentSession.OrgId));
                if (currUsers > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            });
        }

        /// <summary> 个人阅读</summary>
        [HttpPost, Route("PersonalAgree")]
        public JsonActionResult<bool> PersonalAgree([FromBody] T_FO_PRE_SHIFT_MEETING_RECORD entity)
        {
            // Signs the caller in. When this is the last pending signature, the record is
            // finished; every call also generates follow-up job documents for the caller's post.
            return SafeExecute(() =>
            {
                Guid? orgId = AppContext.CurrentSession.OrgId;

                var userID = AppContext.CurrentSession.UserID;
                // All attendee rows for the record are loaded into memory, so the pending count
                // below sees the caller's in-memory updates.
                var users = GetEntities<T_FO_PRE_SHIFT_MEETING_RECORD_USER>(t => t.PRE_SHIFT_MEETING_RECORD_ID == entity.ID, new BaseFilter(orgId));
                // Every row of the caller is set to 1, whatever its previous status. The same
                // objects are written back in the commit, limited to the DEAL_STATUS and
                // MODIFY_TIME columns.
                var currUsers = users.Where(t => t.USER_ID == userID);
                foreach (var i in currUsers)
                {
                    i.DEAL_STATUS = 1;
                    i.MODIFY_TIME = DateTime.Now;
                }

                //都签到，班前会状态更为已阅
                T_FO_PRE_SHIFT_MEETING_RECORD model = null;
                // Counts every loaded row still at 0 after the caller's update. Example: with
                // three rows, two already signed and the caller's row at 0, the count becomes 0
                // and the record finishes.
                int isAgree = users.Count(t => t.DEAL_STATUS == 0);
                if (isAgree == 0)
                {
                    // A fresh copy of the record receives Finish and IS_RUN 脱机. Only those two
                    // columns are written in the commit.
                    model = GetEntity<T_FO_PRE_SHIFT_MEETING_RECORD>(entity.ID.ToString());
                    model.PRE_MEETING_STATUS = FOPreMeetingStatusEnum.Finish;
                    model.IS_RUN = WFDisableStatusEnum.脱机;
                }

                //删除任务中心之前进行中的一条数据
                T_FM_NOTIFICATION_TASK task = null;
                // Only a TaskID sent by the client is closed here. Unlike FullUpdate, there is no
                // lookup of the caller's pending task by record.
                if (entity.TaskID != Guid.Empty)
                {
                    task = NotificationTaskService.FOGetTaskFinishModel(entity.TaskID, entity.ID, "");
                }

                #region 自动生成其它单据
                // These lists collect the generated documents and their child rows, so each entity
                // type can be saved by its own batch call.
                List<T_FO_JOB_EVENT_RECORD> eventRecords = new List<T_FO_JOB_EVENT_RECORD>();
                List<T_FO_CRUCIAL_LICENSE_JOB> jobs = new List<T_FO_CRUCIAL_LICENSE_JOB>();
                List<T_FM_NOTIFICATION_TASK> notices = new List<T_FM_NOTIFICATION_TASK>();
                List<T_FO_JOB_EVENT_PERSON> persons = new List<T_FO_JOB_EVENT_PERSON>();
                List<T_FO_JOB_EVENT_DETAIL> details = new List<T_FO_JOB_EVENT_DETAIL>();
                List<T_FO_JOB_EVENT_FLOW> flows = new List<T_FO_JOB_EVENT_FLOW>();
                List<T_FO_JOB_EVENT_MEASURE> measures = new List<T_FO_JOB_EVENT_MEASURE>();
                List<T_FO_CRUCIAL_LICENSE_SAFE_CONFIRM> jobDetails = new List<T_FO_CRUCIAL_LICENSE_SAFE_CONFIRM>();
                List<T_FO_CRUCIAL_LICENSE_SAFE_MEASURE> jobFlows = new List<T_FO_CRUCIAL_LICENSE_SAFE_MEASURE>();
                List<T_FO_CRUCIAL_LICENSE_DEAL_MEASURE> jobMeasures = new List<T_FO_CRUCIAL_LICENSE_DEAL_MEASURE>();

                // Another fresh copy of the record is handed to GetAutoNext. GetAutoNext sets its
                // ORG_ID from the session, and this copy is not saved itself.
                T_FO_PRE_SHIFT_MEETING_RECORD modelTemp = GetEntity<T_FO_PRE_SHIFT_MEETING_RECORD>(entity.ID.ToString());
                // Only the caller's rows are passed, so generation covers the posts of the caller
                // alone.
                List<T_FO_PRE_SHIFT_MEETING_RECORD_USER> modelUsers = users.Where(t => t.USER_ID == userID).ToList();
                // GetAutoNext appends to these lists through the ref parameters. When it finds no
                // matching links, they stay empty.
                GetAutoNext(modelTemp, modelUsers, ref eventRecords, ref jobs, ref notices);
                if (eventRecords != null && eventRecords.Any())
                {
                    // Child rows are lifted out of each event record's navigation collections into
                    // flat lists, which are saved after the parent records.
                    eventRecords.ForEach(t =>
                    {
                        //作业活动记录（人员信息）
                        if (t.Nav_JobEventPerson != null && t.Nav_JobEventPerson.Any()) persons.AddRange(t.Nav_JobEventPerson);
                        //作业活动记录(安全确认措施
                        if (t.Nav_Details != null && t.Nav_Details.Any()) details.AddRange(t.Nav_Details);
                        //作业活动记录(安全措施
                        if (t.Nav_Flow != null && t.Nav_Flow.Any()) flows.AddRange(t.Nav_Flow);
                        //作业活动记录(处理措施
                        if (t.Nav_Measure != null && t.Nav_Measure.Any()) measures.AddRange(t.Nav_Measure);
                    });
                }
                // The same flattening is done for the license jobs' confirm, safety and deal
                // measure rows.
                if (jobs != null && jobs.Any())
                {
                    jobs.ForEach(t =>
                    {
                        //关键作业许可票(安全确认措施
                        if (t.Nav_SafeConfirms != null && t.Nav_SafeConfirms.Any()) jobDetails.AddRange(t.Nav_SafeConfirms);
                        //关键作业许可票(安全措施
                        if (t.Nav_SafeMeasures != null && t.Nav_SafeMeasures.Any()) jobFlows.AddRange(t.Nav_SafeMeasures);
                        //关键作业许可票(处理措施
                        if (t.Nav_DealMeasures != null && t.Nav_DealMeasures.Any()) jobMeasures.AddRange(t.Nav_DealMeasures);
                    });
                }
                #endregion
                // Parents are queued before their children: attendee updates, the closed task, the
                // record, event records, jobs, notices, persons, then measure rows.
                UnifiedCommit(() =>
                {
                    if (currUsers != null && currUsers.Any())
                    {
                        BantchUpdateEntityNoCommit(currUsers, new string[] { "DEAL_STATUS", "MODIFY_TIME" });
                    }
                    if (task != null)
                    {
                        UpdateEntityNoCommit(task);
                    }
                    if (model != null)
                    {
                        UpdateEntityNoCommit(model, new string[] { "PRE_MEETING_STATUS", "IS_RUN" });
                    }
                    if (eventRecords != null && eventRecords.Any()) BantchSaveEntityNoCommit(eventRecords);
                    if (jobs != null && jobs.Any()) BantchSaveEntityNoCommit(jobs);
                    if (notices != null && notices.Any()) BantchSaveEntityNoCommit(notices);
                    if (persons != null && persons.Any())
                    {
                        // Before saving, persons without a USER_ID or flagged IS_DELETED are
                        // dropped.
                        persons = persons.Where(t => t.USER_ID != null && t.IS_DELETED == false).ToList();
                        BantchSaveEntityNoCommit(persons);
                    }
                    if (details != null && details.Any()) BantchSaveEntityNoCommit(details);
                    if (flows != null && flows.Any()) BantchSaveEntityNoCommit(flows);
                    if (measures != null && measures.Any()) BantchSaveEntityNoCommit(measures);
                    if (jobDetails != null && jobDetails.Any()) BantchSaveEntityNoCommit(jobDetails);
                    if (jobFlows != null && jobFlows.Any()) BantchSaveEntityNoCommit(jobFlows);
                    if (jobMeasures != null && jobMeasures.Any()) BantchSaveEntityNoCommit(jobMeasures);
                });
                return true;
            });
        }

        /// <summary> 班前会选择完所有工作任务后自动生成一般作业和关键作业 </summary>
        private void GetAutoNext(T_FO_PRE_SHIFT_MEETING_RECORD model,
            List<T_FO_PRE_SHIFT_MEETING_RECORD_USER> modelUsers, ref List<T_FO_JOB_EVENT_RECORD> eventRecords,
            ref List<T_FO_CRUCIAL_LICENSE_JOB> jobs, ref List<T_FM_NOTIFICATION_TASK> notices)
        {
            // Returns without touching the lists when there is no record or no user rows.
            if (model == null || modelUsers == null || modelUsers.Any() == false) return;
            // The session org is written onto the model. Later queries filter by it, and generated
            // documents copy it.
            model.ORG_ID = AppContext.CurrentSession.OrgId;

            var userIds = modelUsers.Select(t => t.USER_ID).ToList();
            // Only users with ENABLE_STATUS 0 are kept. Nav_Person is loaded so each user's post
            // can be read.
            var userAll = GetEntities<T_FM_USER>(t => t.ENABLE_STATUS == 0 && userIds.Contains(t.ID), new BaseFilter(model.ORG_ID), "Nav_Person");

            // Collects the distinct posts held by those users. Users without a post play no part.
            var postionIds = userAll.Where(x => x.Nav_Person.POST_ID != null).Select(t => t.Nav_Person.POST_ID).Distinct().ToList();
            if (postionIds.Any())
            {
                // Link-post rows tie each post to operation links. They are kept for the per-post
                // lookup in the loop below.
                var linkPostAll = GetEntities<T_HM_OPERATION_LINK_POST>(t => postionIds.Contains(t.POST_ID), new BaseFilter(model.ORG_ID), "Nav_OperationLink").ToList();
                var linkIds = linkPostAll.Select(m => m.OPERATION_LINK_ID).Distinct().ToList();
                // Keeps links with STATUS 0 and CYCLE_TYPE 每次作业, loading permit type, step, and
                // the three measure collections that are copied into the generated documents.
                var linkAll = GetEntities<T_HM_OPERATION_LINK>(t => linkIds.Contains(t.ID) && t.STATUS == 0 && t.CYCLE_TYPE == OperationCycleTypeEnum.每次作业, new BaseFilter(model.ORG_ID), "Nav_WorkPermitType", "Nav_OperationStep", "Nav_SafeConfirms", "Nav_SafeMeasures", "Nav_DealMeasures").ToList();
                List<T_HM_OPERATION_LINK> linksTemp = linkAll.Distinct().ToList();
                //按作业步骤分组，去重
                var links = linksTemp.Where(x => x.Nav_OperationStep != null).GroupBy(t => new { a = t.Nav_OperationStep.NAME }).Select(w => w.OrderBy(m => m.CREATE_TIME).FirstOrDefault()).Distinct().ToList();
                if (links != null && links.Any())
                {
                    // Each post gets its own pass, so documents and notices are built separately
                    // for the users holding that post.
                    foreach (var postId in postionIds)
                    {
                        // These are the link IDs assigned to this post, and they pick this post's
                        // links out of the deduplicated set.
                        var linkId = linkPostAll.Where(t => t.POST_ID == postId).Select(m => m.OPERATION_LINK_ID).Distinct().ToList();
                        var linkUserIds = links.Where(t => linkId.Contains(t.ID)).Distinct().ToList();
                        if (linkUserIds != null && linkUserIds.Any())
                        {
                            #region 生成关键作业许可票
                            // A link becomes a license job when its permit type is named something
                            // other than "无", or is "无" with IS_IMPORTANT 1. It becomes an event
                            // record when it has no permit type or "无", with IS_IMPORTANT 0. A
                            // link with no permit type and IS_IMPORTANT 1 matches neither list.
                            var jobLinks = linkUserIds.Where(t => t.Nav_WorkPermitType != null && t.Nav_WorkPermitType.NAME != "无" || (t.Nav_WorkPermitType != null && t.Nav_WorkPermitType.NAME == "无" && t.IS_IMPORTANT == 1)).ToList();
                            var addjobLinks = linkUserIds.Where(t => (t.Nav_WorkPermitType == null || (t.Nav_WorkPermitType != null && t.Nav_WorkPermitType.NAME == "无")) && t.IS_IMPORTANT == 0).Distinct().ToList();
                            if (jobLinks != null && jobLinks.Any())
                            {
                                // Recipients are the loaded users holding this post. The names
                                // list is built in the same order as the IDs.
                                var noticesUserIds = userAll.Where(t => t.Nav_Person.POST_ID == postId).Select(m => m.ID).Distinct().ToList();
                                List<string> UserNames = new List<string>();
                                var user = userAll.Where(t => noticesUserIds.Contains(t.ID));
                                foreach (var u in noticesUserIds)
                                {
                                    var userItem = user.FirstOrDefault(t => t.ID == u);
                                    UserNames.Add(userItem?.NAME);
                                }
                                // InsertJob gives back one job per link. Each job carries its own
                                // serial code and copied measure rows.
                                var jobs1 = InsertJob(model, jobLinks);
                                if (jobs1 != null && jobs1.Any())
                                {
                                    List<T_FM_NOTIFICATION_TASK> notice = new List<T_FM_NOTIFICATION_TASK>();
                                    jobs1.ForEach(t =>
                                    {
                                        // Notices are created only for jobs with a step. Each
                                        // title holds the step name and the meeting date, the
                                        // deadline is the record's END_TIME, and the form code is
                                        // FO017. After the title is built, Nav_OperationStep is
                                        // cleared, leaving only OPERATION_STEP_ID on the job that
                                        // is saved.
                                        if (t.OPERATION_STEP_ID != null)
                                        {
                                            var noticeModels = NotificationTaskService.InsertUserNoticeTaskModels("关键许可作业票-" + t.Nav_OperationStep?.NAME + "(" + model.MEETING_TIME.Date.ToString("yyyyMMdd") + ")", t.ID,
                                                 model.ORG_ID, noticesUserIds, UserNames, DateTime.Now, model.END_TIME, baseformcode: "FO017");
                                            notice.AddRange(noticeModels);
                                            t.Nav_OperationStep = null;
                                        }
                                    });
                                    // Notices and jobs are appended to the caller's ref lists,
                                    // adding to the results from earlier posts.
                                    notices.AddRange(notice);
                                    jobs.AddRange(jobs1);
                                }
                            }

                            if (addjobLinks != null && addjobLinks.Any())
                            {
                                var noticesUserIds = userAll.Where(t => t.Nav_Person.POST_ID == postId).Select(m => m.ID).Distinct().ToList();
                                List<string> UserNames = new List<string>();
                                var user = userAll.Where(t => noticesUserIds.Contains(t.ID));
                                foreach (var u in noticesUserIds)
                                {
                                    var userItem = user.FirstOrDefault(t => t.ID == u);
                                    UserNames.Add(userItem?.NAME);
                                }
                                // Event records list every user of this post as a job person,
                                // using the same IDs that receive the notices.
                                var eventRecords1 = InsertEventRecord(model, addjobLinks, noticesUserIds);
                                if (eventRecords1 != null && eventRecords1.Any())
                                {
                                    List<T_FM_NOTIFICATION_TASK> notice = new List<T_FM_NOTIFICATION_TASK>();
                                    eventRecords1.ForEach(t =>
                                    {
                                        // These notices mirror the ones for license jobs, except
                                        // that the title names an event record and the form code
                                        // is FO015.
                                        if (t.OPERATION_STEP_ID != null)
                                        {                                            
                                            var noticeModels = NotificationTaskService.InsertUserNoticeTaskModels("作业活动记录表(一般作业)-" + t.Nav_OperationStep?.NAME + "(" + model.MEETING_TIME.Date.ToString("yyyyMMdd") + ")", t.ID,
                                                model.ORG_ID, noticesUserIds, UserNames, DateTime.Now, model.END_TIME, baseformcode: "FO015");
                                            notice.AddRange(noticeModels);
                                            t.Nav_OperationStep = null;
                                        }
                                    });
                                    notices.AddRange(notice);
                                    eventRecords.AddRange(eventRecords1);
                                }
                            }
                            #endregion
                        }
                    }
                }
            }
        }
        /// <summary> 添加一般作业活动记录 </summary>
        private List<T_FO_JOB_EVENT_RECORD> InsertEventRecord(T_FO_PRE_SHIFT_MEETING_RECORD entity, List<T_HM_OPERATION_LINK> operations, List<Guid> noticesUserIds)
        {
            // Builds one event record per operation link, in order. An empty or null link list
            // yields an empty list, and no serial codes are requested.
            List<T_FO_JOB_EVENT_RECORD> days = new List<T_FO_JOB_EVENT_RECORD>();

            if (operations != null && operations.Any())
            {
                //一般作业活动记录表
                SystemCodeFilter filter = new SystemCodeFilter();
                // Asks for as many serials of code type 602 as there are links, returned as one
                // comma-separated string. codes[i] is then taken in link order; for example, three
                // links give three codes after Split.
                filter.CodeType = 602;
                filter.Count = operations.Count;
                filter.OrgId = entity.ORG_ID;

                var codeStr = this.CodeRuleService.NewGenSerial(filter);
                string[] codes = codeStr.Split(',');
                int i = 0;

                foreach (var item in operations)
                {
                    T_FO_JOB_EVENT_RECORD model = new T_FO_JOB_EVENT_RECORD();
                    model.CODE = codes[i];
                    model.ORG_ID = entity.ORG_ID;
                    // The step ID and navigation are copied from the link. The navigation is later
                    // used in the notice title and then cleared.
                    model.OPERATION_STEP_ID = item?.OPERATION_STEP_ID;
                    model.Nav_OperationStep = item?.Nav_OperationStep;
                    model.SHIFT_MEETING_RECORD_ID = entity.ID;
                    // JOB_DATE is stored as text: the record's start and end times joined by "-".
                    model.JOB_DATE = entity.START_TIME.ToString() + "-" + entity.END_TIME.ToString();

                    //作业人员
                    if (noticesUserIds != null && noticesUserIds.Any())
                    {
                        // One person row per notice recipient, tied to the record through model.ID
                        // as it stands just after construction.
                        model.Nav_JobEventPerson = new List<T_FO_JOB_EVENT_PERSON>();
                        noticesUserIds.ForEach(t =>
                        {
                            model.Nav_JobEventPerson.Add(new T_FO_JOB_EVENT_PERSON() { USER_ID = t, JOB_EVENT_RECORD_ID = model.ID, ORG_ID = entity.ORG_ID });
                        });
                    }
                    //安全确认措施表
                    if (item != null && item.Nav_SafeConfirms != null && item.Nav_SafeConfirms.Any())
                    {
                        // Safety confirmations are copied by name and NUM, starting unconfirmed.
                        // ORG_ID comes from the source row, not from the meeting record.
                        model.Nav_Details = new List<T_FO_JOB_EVENT_DETAIL>();
                        item.Nav_SafeConfirms.ForEach(t =>
                        {
                            model.Nav_Details.Add(new T_FO_JOB_EVENT_DETAIL() { JOB_EVENT_RECORD_ID = model.ID, SafeConfirmsStr = t.NAME, IS_CONFIRM = false, ORG_ID = t.ORG_ID, NUM = t.NUM });
                        });
                    }
                    //安全措施表
                    if (item != null && item.Nav_SafeMeasures != null && item.Nav_SafeMeasures.Any())
                    {
                        // Safety measures are copied the same way into flow rows.
                        model.Nav_Flow = new List<T_FO_JOB_EVENT_FLOW>();
                        item.Nav_SafeMeasures.ForEach(t =>
                        {
                            model.Nav_Flow.Add(new T_FO_JOB_EVENT_FLOW() { JOB_EVENT_RECORD_ID = model.ID, SafeMeasuresStr = t.NAME, IS_CONFIRM = false, ORG_ID = t.ORG_ID, NUM = t.NUM });
                        });
                    }
                    //处理措施表
                    if (item != null && item.Nav_DealMeasures != null && item.Nav_DealMeasures.Any())
                    {
                        // Deal measures are copied the same way into measure rows.
                        model.Nav_Measure = new List<T_FO_JOB_EVENT_MEASURE>();
                        item.Nav_DealMeasures.ForEach(t =>
                        {
                            model.Nav_Measure.Add(new T_FO_JOB_EVENT_MEASURE() { JOB_EVENT_RECORD_ID = model.ID, DealMeasuresStr = t.NAME, IS_CONFIRM = false, ORG_ID = t.ORG_ID, NUM = t.NUM });
                        });
                    }

                    days.Add(model);
                    // The index advances with each link, so each record takes the next generated
                    // code.
                    i++;
                }
            }
            return days;
        }
        /// <summary> 添加关键作业许可票 </summary>
        private List<T_FO_CRUCIAL_LICENSE_JOB> InsertJob(T_FO_PRE_SHIFT_MEETING_RECORD entity, List<T_HM_OPERATION_LINK> operations)
        {
            // Builds one license job per operation link, in order. It mirrors InsertEventRecord,
            // but adds no person rows.
            List<T_FO_CRUCIAL_LICENSE_JOB> days = new List<T_FO_CRUCIAL_LICENSE_JOB>();
            if (operations != null && operations.Any())
            {
                //关键作业许可票
                SystemCodeFilter filter = new SystemCodeFilter();
                // Asks for as many serials of code type 509 as there are links, split by comma and
                // used in link order.
                filter.CodeType = 509;
                filter.Count = operations.Count;
                filter.OrgId = entity.ORG_ID;

                var codeStr = this.CodeRuleService.NewGenSerial(filter);
                string[] codes = codeStr.Split(',');
                int i = 0;

                foreach (var item in operations)
                {
                    T_FO_CRUCIAL_LICENSE_JOB job = new T_FO_CRUCIAL_LICENSE_JOB();
                    job.CODE = codes[i];
                    // Org and applicant come from the session, not from the meeting record.
                    // IS_AUTO 1 marks the job as generated here.
                    job.ORG_ID = AppContext.CurrentSession.OrgId;
                    job.APPLY_USER_ID = AppContext.CurrentSession.UserID;
                    job.SHIFT_MEETING_RECORD_ID = entity.ID;
                    job.IS_AUTO = 1;
                    job.OPERATION_STEP_ID = item?.OPERATION_STEP_ID;
                    job.Nav_OperationStep = item?.Nav_OperationStep;
                    // The audit level is copied from the operation link.
                    job.AUDIT_LEVEL = item.AUDIT_LEVEL;
                    //安全确认措施表
                    if (item != null && item.Nav_SafeConfirms != null && item.Nav_SafeConfirms.Any())
                    {
                        job.Nav_SafeConfirms = new List<T_FO_CRUCIAL_LICENSE_SAFE_CONFIRM>();
                        item.Nav_SafeConfirms.ForEach(t =>
                        {
                            // Confirmations, safety measures and deal measures are copied by NAME
                            // and NUM, tied to the job through job.ID and the source row's ORG_ID.
                            job.Nav_SafeConfirms.Add(new T_FO_CRUCIAL_LICENSE_SAFE_CONFIRM() { CRUCIAL_LICENSE_JOB_ID = job.ID, NAME = t.NAME, ORG_ID = t.ORG_ID, NUM = t.NUM });
                        });
                    }
                    //安全措施表
                    if (item != null && item.Nav_SafeMeasures != null && item.Nav_SafeMeasures.Any())
                    {
                        job.Nav_SafeMeasures = new List<T_FO_CRUCIAL_LICENSE_SAFE_MEASURE>();
                        item.Nav_SafeMeasures.ForEach(t =>
                        {
                            job.Nav_SafeMeasures.Add(new T_FO_CRUCIAL_LICENSE_SAFE_MEASURE() { CRUCIAL_LICENSE_JOB_ID = job.ID, NAME = t.NAME, ORG_ID = t.ORG_ID, NUM = t.NUM });
                        });
                    }
                    //处理措施表
                    if (item != null && item.Nav_DealMeasures != null && item.Nav_DealMeasures.Any())
                    {
                        job.Nav_DealMeasures = new List<T_FO_CRUCIAL_LICENSE_DEAL_MEASURE>();
                        item.Nav_DealMeasures.ForEach(t =>
                        {
                            job.Nav_DealMeasures.Add(new T_FO_CRUCIAL_LICENSE_DEAL_MEASURE() { CRUCIAL_LICENSE_JOB_ID = job.ID, NAME = t.NAME, ORG_ID = t.ORG_ID, NUM = t.NUM });
                        });
                    }

                    days.Add(job);
                    i++;
                }
            }

            return days;
        }
        #endregion
        /// <summary>  
        /// 分页
        /// </summary>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_FO_PRE_SHIFT_MEETING_RECORD> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Chooses which records the caller may page through: everything, or only records whose
            // team belongs to a set of departments.
            PagedActionResult<T_FO_PRE_SHIFT_MEETING_RECORD> rt = new PagedActionResult<T_FO_PRE_SHIFT_MEETING_RECORD>();
            var loginUserId = AppContext.CurrentSession.UserID;
            //授权超级管理员
            var authorizationModel = GetEntity<T_FM_USER>(t => t.CODE.Contains("admin") && t.ENABLE_STATUS == 0);
            var authorizationId = authorizationModel?.ID;
            // The session must carry a department, because .Value is read directly.
            var departmentId = AppContext.CurrentSession.DepartmentID.Value;

            // The department of a user holding either named approve role gets full access.
            // Guid.Empty stays in place when no such user exists.
            var approve = GetEntity<T_FM_USER>(t => t.Nav_ApproveRole.NAME == "安环部负责人" || t.Nav_ApproveRole.NAME == "安环部安全员");
            Guid? huaDepartMentId = Guid.Empty;
            if (approve != null)
            {
                huaDepartMentId = approve.DEPARTMENT_ID;
            }
            // Because && binds tighter than ||, this reads as: caller is the admin, or caller's
            // department equals that department. Either case pages every record with no filter.
            if (loginUserId != null && loginUserId == authorizationId || departmentId == huaDepartMentId)
            {
                rt = GetOrderPageEntities<T_FO_PRE_SHIFT_MEETING_RECORD>(null, pageFilter);
            }
            else
            {
                // The department list starts with the session department. GetDepartmentIds then
                // extends it by reference from the caller's stored DEPARTMENT_ID.
                var modelDepartment = GetEntity<T_FM_USER>(t => t.ID == loginUserId && t.ENABLE_STATUS == 0);
                List<Guid> userDepartmentId = new List<Guid>();
                userDepartmentId.Add(modelDepartment.DEPARTMENT_ID.Value);
                List<Guid> departmentIds = new List<Guid>();
                departmentIds.Add(departmentId);
                //获取当前部门的父级部门
                DepartmentService.GetDepartmentIds(pageFilter.OrgId.Value, userDepartmentId, ref departmentIds);
                if (departmentIds != null && departmentIds.Any())
                {
                    // Filtering uses the department of the record's team, so records are matched
                    // through Nav_Team rather than through the record's own DEPARTMENT_ID.
                    rt = GetOrderPageEntities<T_FO_PRE_SHIFT_MEETING_RECORD>(t => departmentIds.Contains(t.Nav_Team.DEPARTMENT_ID.Value), pageFilter);
                }
                else rt.Data = null;
            }
            // The result may carry Data set to null when no departments were found.
            return rt;
        }
    }
}
