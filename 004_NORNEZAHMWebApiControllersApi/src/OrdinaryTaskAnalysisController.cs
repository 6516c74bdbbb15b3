/*
 * Serves HTTP endpoints for a task-analysis record that owns detail rows, per-detail attachments
 * and a list of analyser persons. FullUpdate stores the record as a draft or, depending on the
 * PUBLISH string, sends notice tasks to other analysers or goes straight to an approval flow.
 * IdentityUpdate marks the caller's analyser row done and starts approval once at most one
 * unfinished analyser is counted. RejectUpdate sets the rejected status and notifies the first
 * analyser or the creator, and GetEdit later shows the rejection text. Writes are gathered in a
 * callback handed to UnifiedCommit or to InsertApprove, and the remaining endpoints forward to
 * base-class helpers.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.Utility;
using Autofac;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using AppContext = NORNEZA.Infrastructure.Api.AppContext;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    /// <summary>
    /// 一般任务分析
    /// </summary>
    [Route("api/HM/HMOrdinaryTaskAnalysis")]
    [DataRuleField("DEPARTMENT_ID")]
    [Route("api/HM/OrdinaryTaskAnalysis")]
    public class OrdinaryTaskAnalysisController : AuthorizeApiController<T_HM_ORDINARY_TASK_ANALYSIS>
    {
        ///<summary>            
        /// 工作票单号生成服务

        ///</summary> 
        private IPFCodeRuleService CodeRuleService { get; set; }
        /// <summary>
        /// 审批流程权限服务
        /// </summary>
        private IFMFlowPermitService MFlowPermitService { get; set; }
        ///<summary>            
        /// 通知任务服务
        ///</summary> 
        private IFMNotificationTaskService NotificationTaskService { get; set; }
        /// <summary>
        /// 审批回调
        /// </summary>
        private IPFApproveCallBackService ApproveCallBackService { get; set; }
        /// <summary>
        /// 部门服务
        /// </summary>
        private IFMDepartmentService DepartmentService { get; set; }
        /// <summary>
        /// 构造函数

        /// </summary>
        public OrdinaryTaskAnalysisController(IPFCodeRuleService codeRuleService, IFMFlowPermitService mFlowPermitService, IFMNotificationTaskService notificationTaskService, IPFApproveCallBackService approveCallBackService, IFMDepartmentService departmentService)
        {
            // The five services come in through the constructor and are kept in private properties
            // for the endpoints below; none is replaced after construction.
            CodeRuleService = codeRuleService;
            MFlowPermitService = mFlowPermitService;
            NotificationTaskService = notificationTaskService;
            ApproveCallBackService = approveCallBackService;
            DepartmentService = departmentService;
        }

        /// <summary>
        /// 获取主表及明细信息
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetEdit")]
        public JsonActionResult<T_HM_ORDINARY_TASK_ANALYSIS> GetEdit([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // The filter must carry a rule whose Field is "ID". The IsNullOrEmpty check then
                // rejects a rule whose value is empty, with error 030017.
                string id = filter.FilterGroup.Rules.FirstOrDefault(t => t.Field == "ID").Value.ToString();
                if (string.IsNullOrEmpty(id))
                    ThrowError("030017");
                // The include paths load the owning user with department, the creator, each
                // analyser with signature image files, and each detail with area, operation step
                // and attachment files, so the edit form is filled from one read.
                var entity = GetEntity<T_HM_ORDINARY_TASK_ANALYSIS>(id, new string[] { "Nav_User", "Nav_User.Nav_Department", "Nav_CreateUser", "Nav_OperationAnalyze", "Nav_OrdinaryAnalysisPerson", "Nav_OrdinaryAnalysisPerson.Nav_User", "Nav_OrdinaryAnalysisPerson.Nav_User.Nav_UserSignFiles", "Nav_OrdinaryAnalysisPerson.Nav_User.Nav_UserSignFiles.Nav_ImgFile.Nav_File",
                                                        "Nav_Details", "Nav_Details.Nav_Area", "Nav_Details.Nav_OperationStep", "Nav_Details.Nav_Files", "Nav_Details.Nav_Files.Nav_ImgFile", "Nav_Details.Nav_Files.Nav_ImgFile.Nav_File" });
                // A missing record is returned as null. The rejection text and the person ordering
                // are applied only when the record has at least one analyser row.
                if (entity != null && entity.Nav_OrdinaryAnalysisPerson.Any())
                {
                    if (entity.IS_PUBLISH == FOPreMeetingStatusEnum.已驳回)
                    {
                        // When the status is 已驳回, CONTEXT is filled with the rejection content the
                        // approval callback service returns for this record's ID. The value is
                        // only set on the returned object here, not saved.
                        entity.CONTEXT = ApproveCallBackService.RejectContent(entity.ID);
                    }
                    // Analysers are ordered by MODIFY_TIME ascending, and rows with equal times
                    // are ordered by DEAL_STATUS descending.
                    entity.Nav_OrdinaryAnalysisPerson = entity.Nav_OrdinaryAnalysisPerson.OrderBy(t => t.MODIFY_TIME).
                                                                                ThenByDescending(m => m.DEAL_STATUS).ToList();
                }
                return entity;
            });
        }

        /// <summary>
        /// 保存信息
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_HM_ORDINARY_TASK_ANALYSIS entity)
        {
            return SafeExecute(() =>
            {
                #region 添加
                // Details are taken before the navigation is cleared below, and a save with no
                // detail rows is refused with error 030015.
                var details = entity.Nav_Details;
                if (details == null || !details.Any())
                    ThrowError("030015");
                var users = entity.Nav_OrdinaryAnalysisPerson;

                // The child collections are detached from the main row so that the main update
                // writes only its own columns. The children are written through their own batch
                // calls in the commit callback.
                entity.Nav_Details = null;
                entity.Nav_OrdinaryAnalysisPerson = null;
                entity.Nav_ApproveDetails = null;
                // Every save resets COMPLETE_DATE and starts the status at 草稿. Only the publish
                // branches below raise it to 已发布, WaitProcess or Finish.
                entity.COMPLETE_DATE = null;
                entity.IS_PUBLISH = FOPreMeetingStatusEnum.草稿;
                // The department comes from the posted user's department when that navigation was
                // sent, otherwise from the session's department.
                entity.DEPARTMENT_ID = entity.Nav_User != null && entity.Nav_User.Nav_Department != null
                                      ? entity.Nav_User.Nav_Department.ID
                                    : AppContext.CurrentSession.DepartmentID.Value;
                // Attachments from all details are collected into one list so they can be
                // batch-saved once, after each detail's navigation is cleared.
                List<T_HM_ORDINARY_ANALYSIS_FILE> files = new List<T_HM_ORDINARY_ANALYSIS_FILE>();
                if (details != null && details.Any())
                {
                    //附件主表、操作任务表
                    details.ForEach(t =>
                    {
                        // Each detail is tied to the parent through the posted entity.ID, so the
                        // client must send the record's ID together with its details.
                        t.ORG_ID = entity.ORG_ID;
                        t.ORDINARY_TASK_ANALYSIS_ID = entity.ID;
                        //其他附件
                        if (t.Nav_Files != null && t.Nav_Files.Any())
                        {
                            t.Nav_Files.ForEach(t1 =>
                            {
                                t1.ORG_ID = entity.ORG_ID;
                                // Each attachment is linked to its own detail's ID, which also
                                // comes from the posted data.
                                t1.ORDINARY_TASK_ANALYSIS_DETAIL_ID = t.ID;
                            });
                            files.AddRange(t.Nav_Files);
                        }
                        // Nav_Files is cleared after its rows were copied into files, and
                        // Nav_DetailRisk is cleared as well, so saving the details writes neither
                        // collection.
                        t.Nav_Files = null;
                        t.Nav_DetailRisk = null;
                        // Each of the three text fields, when non-empty, must contain both a
                        // full-width '；' and a '、'. For example "A、B；C" passes, while "A；B" has no
                        // '、' and raises the field's error code.
                        if (!string.IsNullOrEmpty(t.SafeConfirmsStr))
                        {
                            if (!t.SafeConfirmsStr.Contains(Convert.ToString('；')) || !t.SafeConfirmsStr.Contains(Convert.ToString('、')))
                                ThrowError("030020");
                        }
                        if (!string.IsNullOrEmpty(t.SafeMeasuresStr))
                        {
                            // Same two-separator rule as above, applied to the safety measures
                            // text, with error 030021.
                            if (!t.SafeMeasuresStr.Contains(Convert.ToString('；')) || !t.SafeMeasuresStr.Contains(Convert.ToString('、')))
                                ThrowError("030021");
                        }
                        if (!string.IsNullOrEmpty(t.DealMeasuresStr))
                        {
                            // Same two-separator rule, applied to the handling measures text, with
                            // error 030022.
                            if (!t.DealMeasuresStr.Contains(Convert.ToString('；')) || !t.DealMeasuresStr.Contains(Convert.ToString('、')))
                                ThrowError("030022");
                        }
                    });
                }
                //附件主表、相关人员表、风险管控表
                List<T_FM_NOTIFICATION_TASK> notices = new List<T_FM_NOTIFICATION_TASK>();
                // The caller's own notice task stays null unless a publish branch that sends
                // notices finds a TaskID. It is saved only when set.
                T_FM_NOTIFICATION_TASK task = null;
                var loginUserId = AppContext.CurrentSession.UserID;
                var loginOrgId = AppContext.CurrentSession.OrgId;
                // A record with no owning user is assigned to the caller.
                entity.USER_ID = entity.USER_ID == null ? loginUserId : entity.USER_ID;
                // This default deadline is used for the multi-analyser notices. The
                // single-first-analyser branch replaces it with the deadline for a different task
                // type.
                var endTime = NotificationTaskService.GetTaskEndTime(FMTASKTYPE.PreMeetingRecord, entity.ORG_ID.Value, DateTime.Now, null, null, null);
                if (users != null && users.Any())
                {
                    //排序
                    users.ForEach(t =>
                    {
                        // Each analyser row is tied to the parent. The caller's own row is marked
                        // 已完成 because the caller is the one submitting, and Nav_User is cleared so
                        // the batch save does not write user rows.
                        t.ORG_ID = entity.ORG_ID;
                        t.ORDINARY_TASK_ANALYSIS_ID = entity.ID;
                        if (t.USER_ID == loginUserId)
                            t.DEAL_STATUS = FOUserShiftStatusEnum.已完成;
                        t.Nav_User = null;
                    });
                    // If no analyser is flagged IS_FIRST, the first row in the posted order is
                    // flagged. For example, with rows [A, B] and no flag set, A becomes first.
                    if (!users.Where(t => t.IS_FIRST).Any())
                        users.Where(i => i == users.First()).ForEach(i => i.IS_FIRST = true);
                    //防止用户信息重复列表中获取用户
                    var userIdTemp = users.Select(t => t.USER_ID).Distinct().ToList();
                    // Names are looked up once for the distinct analyser IDs, limited to enabled
                    // users (ENABLE_STATUS == 0) in the session's organisation. A disabled or
                    // unknown user yields a null name in the notice lists below.
                    var userTemps = GetEntities<T_FM_USER>(t => t.ENABLE_STATUS == 0 && userIdTemp.Contains(t.ID), new BaseFilter(loginOrgId), new string[] { "Nav_Department" });
                    var rejectUser = userTemps.FirstOrDefault(t => t.ID == loginUserId);
                    // With "SaveAndNotify" there are three outcomes. A first analyser other than
                    // the caller gets a single notice, otherwise every other analyser gets one,
                    // and if there is nobody else the record finishes and goes to approval.
                    if (entity.PUBLISH != null && entity.PUBLISH.Equals("SaveAndNotify"))
                    {
                        entity.IS_PUBLISH = FOPreMeetingStatusEnum.已发布;
                        List<Guid> userIds = new List<Guid>();
                        // When the caller is the IS_FIRST analyser, this finds nothing and the
                        // code falls through to notifying all other analysers.
                        var userTemp = users.FirstOrDefault(t => t.IS_FIRST == true && t.USER_ID != loginUserId); //不是申请人的第一个分析人

                        if (userTemp != null)
                        {
                            userIds.Add(userTemp.USER_ID.Value);
                            List<string> users_name = new List<string>();
                            users_name.Add(userTemps.FirstOrDefault(t => t.ID == userTemp.USER_ID)?.NAME);
                            // The deadline is recomputed for the first-analyser task type before
                            // the single notice is built with form code HM117.
                            endTime = NotificationTaskService.GetTaskEndTime(FMTASKTYPE.PreMeetingRecordUserApprove, entity.ORG_ID.Value, DateTime.Now, null, null, null);
                            notices = NotificationTaskService.InsertUserNoticeTaskModels("一般任务分析表", entity.ID, entity.ORG_ID, userIds, users_name, DateTime.Now, endTime, 0, "HM117");
                        }
                        else
                        {
                            // Rows without a USER_ID and the caller's own row are left out.
                            // Duplicate user IDs are not removed here, unlike the
                            // "SaveAndNotifyAnother" branch.
                            userIds = users.Where(t => t.USER_ID != null && t.USER_ID != loginUserId).Select(m => m.USER_ID.Value).ToList();
                            if (userIds.Any())
                            {
                                entity.IS_PUBLISH = FOPreMeetingStatusEnum.WaitProcess;
                                List<string> userName = new List<string>();
                                foreach (var user in userIds)
                                {
                                    var userModel = userTemps.FirstOrDefault(t => t.ID == user);
                                    userName.Add(userModel?.NAME);
                                }
                                notices = NotificationTaskService.InsertUserNoticeTaskModels("一般任务分析表", entity.ID, entity.ORG_ID, userIds, userName, DateTime.Now, endTime, 0, "HM111_SHOWPRINT");
                            }
                            else
                            {
                                // With no other analyser the record is finished at once. An
                                // approval entry is created instead of notices, and the save
                                // happens inside InsertApprove's callback.
                                entity.IS_PUBLISH = FOPreMeetingStatusEnum.Finish;
                                SystemCodeFilter filter = new SystemCodeFilter();
                                filter.CodeType = 1;
                                filter.Count = 1;
                                filter.OrgId = entity.ORG_ID;
                                // One serial is requested for the record's organisation. The
                                // result is split on commas and the first piece becomes the
                                // approval entry's code.
                                var serials = CodeRuleService.NewGenSerial(filter);
                                string[] seri = serials.Split(new char[] { ',' });
                                // The callback repeats the same writes as the final UnifiedCommit.
                                // In this branch notices is still empty and task is still null,
                                // because task is only assigned after this point, so those two
                                // writes are skipped.
                                MFlowPermitService.InsertApprove(seri[0], "HM111", "", entity.ID, "HM111_SHOWPRINT", entity.TaskID, true, () =>
                                {
                                    if (entity != null)
                                        UpdateEntityNoCommit(entity);
                                    if (details != null && details.Any())
                                        BantchSaveEntityNoCommit(details);
                                    if (users != null && users.Any())
                                        BantchSaveEntityNoCommit(users);
                                    if (files != null && files.Any())
                                        BantchSaveEntityNoCommit(files);
                                    if (notices != null && notices.Any())
                                        BantchSaveEntityNoCommit(notices);
                                    if (task != null)
                                        UpdateEntityNoCommit(task);
                                }, sourceFormCode: "HM111_SHOWPRINT");
                                // Returning here keeps the UnifiedCommit at the end from writing
                                // the same rows a second time.
                                return true;
                            }
                        }
                        // After notices are built, the caller's own pending task (TaskID) is
                        // loaded as a finish model and tagged with the form code, so the final
                        // commit closes it.
                        if (entity.TaskID != Guid.Empty)
                        {
                            task = NotificationTaskService.GetTaskFinishModel(entity.TaskID);
                            task.SOURCE_FORMCODE = "HM111_SHOWPRINT";
                        }
                    }
                    // "SaveAndNotifyAnother" runs independently of the branch above, but PUBLISH
                    // can equal only one of the two strings, so at most one branch acts. It
                    // notifies every non-deleted analyser other than the caller, with duplicate
                    // IDs removed.
                    if (entity.PUBLISH != null && entity.PUBLISH.Equals("SaveAndNotifyAnother"))
                    {
                        var userIds = users.Where(t => t.IS_DELETED == false && t.USER_ID != loginUserId).Select(t => t.USER_ID.Value).Distinct().ToList();  // 不是当前人的其他人员

                        if (userIds != null && userIds.Any())
                        {
                            entity.IS_PUBLISH = FOPreMeetingStatusEnum.WaitProcess;
                            List<string> userName = new List<string>();
                            // Names here are looked up with the record's ORG_ID filter instead of
                            // the session organisation used for the earlier lookup.
                            var userModel = GetEntities<T_FM_USER>(t => t.ENABLE_STATUS == 0 && userIds.Contains(t.ID), new BaseFilter(entity.ORG_ID));
                            foreach (var u in userIds)
                            {
                                var userTemp1 = userModel.FirstOrDefault(t => t.ID == u);
                                userName.Add(userTemp1?.NAME);
                            }
                            notices = NotificationTaskService.InsertUserNoticeTaskModels("一般任务分析表", entity.ID, entity.ORG_ID, userIds, userName, DateTime.Now, endTime, 0, "HM111_SHOWPRINT");
                            if (entity.TaskID != Guid.Empty)
                            {
                                task = NotificationTaskService.GetTaskFinishModel(entity.TaskID);
                                task.SOURCE_FORMCODE = "HM111_SHOWPRINT";
                            }
                        }
                        else
                        {
                            // No other analyser remains, so this branch repeats the
                            // finish-and-approve path: it generates a serial, creates the approval
                            // entry and saves everything in its callback, with notices empty.
                            entity.IS_PUBLISH = FOPreMeetingStatusEnum.Finish;
                            SystemCodeFilter filter = new SystemCodeFilter();
                            filter.CodeType = 1;
                            filter.Count = 1;
                            filter.OrgId = entity.ORG_ID;
                            var serials = CodeRuleService.NewGenSerial(filter);
                            string[] seri = serials.Split(new char[] { ',' });
                            MFlowPermitService.InsertApprove(seri[0], "HM111", "", entity.ID, "HM111_SHOWPRINT", entity.TaskID, true, () =>
                            {
                                if (entity != null)
                                    UpdateEntityNoCommit(entity);
                                if (details != null && details.Any())
                                    BantchSaveEntityNoCommit(details);
                                if (users != null && users.Any())
                                    BantchSaveEntityNoCommit(users);
                                if (files != null && files.Any())
                                    BantchSaveEntityNoCommit(files);
                                if (notices != null && notices.Any())
                                    BantchSaveEntityNoCommit(notices);
                                if (task != null)
                                    UpdateEntityNoCommit(task);
                            }, sourceFormCode: "HM111_SHOWPRINT");
                            // Returning here keeps the final commit from running again.
                            return true;
                        }
                    }
                }
                // This commit is reached for a plain draft save, for a PUBLISH value matching
                // neither string, when there are no analysers, and for both notice paths. Each
                // write is guarded so empty collections are skipped.
                UnifiedCommit(() =>
                {
                    if (entity != null)
                        UpdateEntityNoCommit(entity);
                    if (details != null && details.Any())
                        BantchSaveEntityNoCommit(details);
                    if (users != null && users.Any())
                        BantchSaveEntityNoCommit(users);
                    if (files != null && files.Any())
                        BantchSaveEntityNoCommit(files);
                    if (notices != null && notices.Any())
                        BantchSaveEntityNoCommit(notices);
                    if (task != null)
                        UpdateEntityNoCommit(task);
                });
                return true;
                #endregion
            });
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("FullDelete")]
        public JsonActionResult<bool> FullDelete(string id)
        {
            return SafeExecute(() =>
            {
                //删除附件主表、相关人员表、操作任务表、风险管控表
                T_HM_ORDINARY_TASK_ANALYSIS entity = GetEntity<T_HM_ORDINARY_TASK_ANALYSIS>(t => t.ID.ToString() == id, false, new string[] { "Nav_OrdinaryAnalysisPerson", "Nav_Details", "Nav_Details.Nav_Files", "Nav_Details.Nav_DetailRisk" });
                List<Guid> userIds = new List<Guid>();
                List<Guid> fileIds = new List<Guid>();
                List<Guid> detailIds = new List<Guid>();
                List<Guid> riskIds = new List<Guid>();
                // Child IDs are gathered into separate lists before anything is deleted, because
                // the deletes run inside one commit callback.
                if (entity.Nav_OrdinaryAnalysisPerson != null && entity.Nav_OrdinaryAnalysisPerson.Any())
                {
                    List<Guid> userId = entity.Nav_OrdinaryAnalysisPerson.Select(t => t.ID).ToList();
                    userIds.AddRange(userId);
                }
                if (entity.Nav_Details != null && entity.Nav_Details.Any())
                {
                    List<Guid> detailId = entity.Nav_Details.Select(t => t.ID).ToList();
                    detailIds.AddRange(detailId);
                    entity.Nav_Details.ForEach(t =>
                    {
                        // Each detail is expected to have its Nav_Files and Nav_DetailRisk
                        // collections loaded by the include paths above.
                        List<Guid> fileId = t.Nav_Files.Select(m => m.ID).ToList();           //附件表
                        fileIds.AddRange(fileId);
                        List<Guid> riskId = t.Nav_DetailRisk.Select(m => m.ID).ToList();     //风险管控表
                        riskIds.AddRange(riskId);
                    });
                }
                // Analysers, attachments and risks are removed first, then the detail rows, then
                // the main row, so the rows that reference a detail or the record are deleted
                // before it.
                UnifiedCommit(() =>
                {
                    if (userIds.Any())
                        BantchDeleteEntityNoCommit<T_HM_ORDINARY_ANALYSIS_PERSON>(userIds);
                    if (fileIds.Any())
                        BantchDeleteEntityNoCommit<T_HM_ORDINARY_ANALYSIS_FILE>(fileIds);
                    if (riskIds.Any())
                        BantchDeleteEntityNoCommit<T_HM_ORDINARY_TASK_DETAIL_RISK>(riskIds);
                    if (detailIds.Any())
                        BantchDeleteEntityNoCommit<T_HM_ORDINARY_TASK_DETAIL>(detailIds);
                    if (entity != null)
                        DeleteEntityNoCommit(entity);
                });
                return true;
            });
        }

        /// <summary>
        /// 上传提交线上
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("PublishToIdentify")]
        public JsonActionResult<bool> PublishToIdentify(Guid id)
        {
            return SafeExecute(() =>
            {
                // Only the analyser collection is loaded, because this endpoint changes just the
                // status and sends one notice.
                T_HM_ORDINARY_TASK_ANALYSIS entity = GetEntity<T_HM_ORDINARY_TASK_ANALYSIS>(t => t.ID == id, false, new string[] { "Nav_OrdinaryAnalysisPerson" });
                List<T_FM_NOTIFICATION_TASK> notices = new List<T_FM_NOTIFICATION_TASK>();
                if (entity.Nav_OrdinaryAnalysisPerson != null && entity.Nav_OrdinaryAnalysisPerson.Any())
                {
                    // The status becomes 已发布 and only the first analyser in the loaded collection
                    // is notified. No ordering or IS_FIRST check is applied here, unlike
                    // RejectUpdate.
                    entity.IS_PUBLISH = FOPreMeetingStatusEnum.已发布;
                    List<Guid> userIds = new List<Guid>();
                    userIds.Add(entity.Nav_OrdinaryAnalysisPerson.FirstOrDefault().USER_ID.Value);
                    List<string> users_name = new List<string>();
                    // A single enabled user is read. If that user is disabled or missing, the
                    // notice carries a null name.
                    var users = GetEntity<T_FM_USER>(t => t.ENABLE_STATUS == 0 && userIds.Contains(t.ID));
                    users_name.Add(users?.NAME);
                    // The notice title embeds the record's CODE, has a fixed 24-hour deadline
                    // instead of the service-computed one, and uses form code HM117.
                    notices = NotificationTaskService.InsertUserNoticeTaskModels($"表单【{entity.CODE}】一般任务分析表待提交", entity.ID, entity.ORG_ID, userIds, users_name, DateTime.Now, DateTime.Now.AddHours(24), 0, "HM117");
                }
                // Without analysers the record is still updated, but its status is unchanged and
                // no notice is added.
                UnifiedCommit(() =>
                {
                    if (entity != null)
                        UpdateEntityNoCommit(entity);
                    // Notices are inserted here through BantchAddEntityNoCommit, while FullUpdate
                    // uses BantchSaveEntityNoCommit.
                    if (notices.Any())
                        BantchAddEntityNoCommit(notices);
                });
                return true;
            });
        }

        /// <summary>
        /// 保存并上传提交线上
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("IdentityUpdate")]
        public JsonActionResult<bool> IdentityUpdate([FromBody] T_HM_ORDINARY_TASK_ANALYSIS entity)
        {
            return SafeExecute(() =>
            {
                // The stored record is reloaded by the posted ID. From the posted body, only ID
                // and TaskID are used afterwards.
                T_HM_ORDINARY_TASK_ANALYSIS ordinary = GetEntity<T_HM_ORDINARY_TASK_ANALYSIS>(entity.ID, new string[] { "Nav_OrdinaryAnalysisPerson" });
                var userId = AppContext.CurrentSession.UserID;
                // The caller's own analyser row for this record is loaded and marked 已完成.
                var user = GetEntity<T_HM_ORDINARY_ANALYSIS_PERSON>(t => t.ORDINARY_TASK_ANALYSIS_ID == ordinary.ID && t.USER_ID == userId, new BaseFilter(ordinary.ORG_ID));
                user.DEAL_STATUS = FOUserShiftStatusEnum.已完成;
                ordinary.COMPLETE_DATE = null;  //清空分析完成时间
                T_FM_NOTIFICATION_TASK task = null;                                  //任务中心
                // The count of 未完成 analysers is read from storage before the caller's change is
                // committed in this request.
                var count = GetCount<T_HM_ORDINARY_ANALYSIS_PERSON>(t => t.ORDINARY_TASK_ANALYSIS_ID == ordinary.ID && t.DEAL_STATUS == FOUserShiftStatusEnum.未完成, new BaseFilter(ordinary.ORG_ID));
                // Both 0 and 1 end the round. For example, with three analysers of whom the caller
                // is the only one still unfinished, the stored count is 1, so the record finishes
                // and approval starts. A count of 2 only saves the caller's row and closes their
                // task.
                if (count == 0 || count == 1)  //判断有几个分析人没有处理
                {
                    ordinary.IS_PUBLISH = FOPreMeetingStatusEnum.Finish;
                    #region 审批流
                    SystemCodeFilter filter = new SystemCodeFilter();
                    filter.CodeType = 1;
                    filter.Count = 1;
                    filter.OrgId = ordinary.ORG_ID;
                    // A single serial is requested and its first comma-separated piece names the
                    // approval entry, as in FullUpdate.
                    var serial = CodeRuleService.NewGenSerial(filter);
                    string[] seri = serial.Split(new char[] { ',' });
                    // The callback saves the record and the caller's row. task is still null on
                    // this path, so the caller's notice task is not closed here.
                    MFlowPermitService.InsertApprove(seri[0], "HM111", "", entity.ID, "HM111_SHOWPRINT", entity.TaskID, true, () =>
                    {
                        if (ordinary != null)
                            UpdateEntityNoCommit(ordinary);
                        if (user != null)
                            UpdateEntityNoCommit(user);
                        if (task != null)
                            UpdateEntityNoCommit(task);
                    }, sourceFormCode: "HM111_SHOWPRINT");
                    #endregion
                    return true;
                }
                else
                {
                    // With analysers still pending, the caller's own task is closed if a TaskID
                    // was posted, and the record stays in its current status apart from the
                    // cleared COMPLETE_DATE.
                    if (entity.TaskID != Guid.Empty)
                    {
                        task = NotificationTaskService.GetTaskFinishModel(entity.TaskID);
                        task.SOURCE_FORMCODE = "HM111_SHOWPRINT";
                    }

                    UnifiedCommit(() =>
                    {
                        if (ordinary != null)
                            UpdateEntityNoCommit(ordinary);
                        if (user != null)
                            UpdateEntityNoCommit(user);
                        if (task != null)
                            UpdateEntityNoCommit(task);
                    });
                    return true;
                }
            });
        }

        /// <summary>
        /// 修改页面回调
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("BackUpdate")]
        public JsonActionResult<bool> BackUpdate(string id)
        {
            return SafeExecute(() =>
            {
                // The fixed route string together with the ID is handed to the approval callback
                // service, and its boolean result is returned unchanged.
                var router = "HM/HMOrdinaryTaskAnalysis/BackUpdate";
                return ApproveCallBackService.CallBack(router, id);
            });
        }

        /// <summary>
        /// 自动读取系统设置
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetAnalyzeDetail")]
        public JsonActionResult<T_HM_ORDINARY_TASK_ANALYSIS> GetAnalyzeDetail([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // An unsaved, empty analysis is built and prefilled with detail rows. An empty
                // Keyword returns it with an empty detail list.
                T_HM_ORDINARY_TASK_ANALYSIS entity = new T_HM_ORDINARY_TASK_ANALYSIS();
                List<T_HM_ORDINARY_TASK_DETAIL> detailList = new List<T_HM_ORDINARY_TASK_DETAIL>();
                if (!string.IsNullOrEmpty(filter.Keyword))
                {
                    // The source record is found by CODE equal to the keyword, with its analysis
                    // details, operation steps, risks and work-permit types loaded.
                    var model = GetEntity<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE>(t => t.CODE == filter.Keyword, false, new string[] { "Nav_AnalyzeDetails", "Nav_AnalyzeDetails.Nav_OperationStep", "Nav_AnalyzeDetails.Nav_DetailRisk", "Nav_AnalyzeDetails.Nav_WorkPermitType" });
                    if (model != null && model.Nav_AnalyzeDetails != null && model.Nav_AnalyzeDetails.Any())
                    {
                        // Only details that have a work-permit type, whose type name is not "无",
                        // and whose IS_MAINTASK equals 脱机 are copied.
                        var analyzeDetails = model.Nav_AnalyzeDetails.Where(t => t.Nav_WorkPermitType != null && t.Nav_WorkPermitType.NAME != "无" && t.IS_MAINTASK == WFDisableStatusEnum.脱机).ToList();
                        if (analyzeDetails.Any())
                        {
                            analyzeDetails.ForEach(t =>
                            {
                                // Each new detail copies only the operation step (ID and
                                // navigation) and the cycle type. It gets no ID or parent link, so
                                // FullUpdate must supply those when it is saved.
                                var detail = new T_HM_ORDINARY_TASK_DETAIL();
                                detail.OPERATION_STEP_ID = t.OPERATION_STEP_ID;
                                detail.Nav_OperationStep = t.Nav_OperationStep;
                                detail.CYCLE_TYPE = t.CYCLE_TYPE;
                                detailList.Add(detail);
                            });
                        }
                    }
                }
                entity.Nav_Details = detailList;
                return entity;
            });
        }

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("FullOrderPaged")]
        public PagedActionResult<T_HM_ORDINARY_TASK_ANALYSIS> FullOrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // This endpoint is not wrapped in SafeExecute, unlike the other custom endpoints.
            PagedActionResult<T_HM_ORDINARY_TASK_ANALYSIS> list = new PagedActionResult<T_HM_ORDINARY_TASK_ANALYSIS>();
            var loginDepartmentId = AppContext.CurrentSession.DepartmentID;
            var loginUserId = AppContext.CurrentSession.UserID;
            var loginUserId1 = AppContext.CurrentSession.UserCode;
            // The attribute-driven department rule is switched off, and the scoping below replaces
            // it.
            pageFilter.IgnoreDataRule = true;
            //获取安环部负责人
            var SIBUSERDepartmentId = GetEntity<T_FM_USER>(t => t.Nav_ApproveRole != null && t.Nav_ApproveRole.NAME == "安环部负责人" && t.ENABLE_STATUS == 0)?.DEPARTMENT_ID;
            // The "admin" user code and members of that department get the unfiltered paged list.
            if (loginUserId1 == "admin" || loginDepartmentId == SIBUSERDepartmentId)
            {
                list = GetOrderPageEntities<T_HM_ORDINARY_TASK_ANALYSIS>(null, pageFilter);
            }
            else
            {
                // The caller's department seeds both lists, and the department service adds the
                // further department IDs under the organisation from pageFilter.
                List<Guid> departmentId = new List<Guid> { loginDepartmentId.Value };
                List<Guid> departmentIds = new List<Guid>() { loginDepartmentId.Value };
                DepartmentService.GetDepartmentIds(pageFilter.OrgId.Value, departmentId, ref departmentIds);
                if (departmentIds != null && departmentIds.Any())
                {
                    // Records are limited to those whose DEPARTMENT_ID is in the collected set.
                    // Records with no department are excluded.
                    list = GetOrderPageEntities<T_HM_ORDINARY_TASK_ANALYSIS>(t => t.DEPARTMENT_ID != null && departmentIds.Contains((Guid)t.DEPARTMENT_ID), pageFilter);
                    if (list.TotalCount > 0)
                    {
                        list.Data.ForEach(t =>
                        {
                            // On the caller's own 草稿 records, PUBLISH is set to "true" in the
                            // returned page only. Nothing is saved.
                            if (t.Nav_User.ID == loginUserId && t.IS_PUBLISH == FOPreMeetingStatusEnum.草稿)
                            {
                                t.PUBLISH = "true";
                            }
                        });
                    }
                } 
                else
                    list.Data = null;
            }
            return list;
        }

        /// <summary>
        /// 递归部门
        /// </summary>
        private void GetDepartmentId(List<Guid> departmentId,ref List<Guid> departmentIds)
        {
            // The department tree is walked level by level. Each call appends the given IDs, then
            // queries the departments whose PARENT_ID is among them and recurses on those. For
            // example, D with children E and F, and F with child G, gives D, E, F, G.
            var orgId = AppContext.CurrentSession.OrgId;
            departmentIds.AddRange(departmentId);
            var departmentModels = GetEntities<T_FM_DEPARTMENT>(t => t.PARENT_ID != null && departmentId.Contains((Guid)t.PARENT_ID), new BaseFilter(orgId));
            if (departmentModels != null && departmentModels.Any())
            {
                List<Guid> departmentIdTemp = departmentModels.Select(t => t.ID).ToList();
                // Recursion stops when a level has no children.
                GetDepartmentId(departmentIdTemp, ref departmentIds);
            }
        }

        #region 驳回申请界面
        /// <summary>
        /// 驳回之后的修改回调
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("RejectUpdate")]
        public JsonActionResult<bool> RejectUpdate([FromBody] T_PF_APPROVE model)
        {
            return SafeExecute(() =>
            {
                //获取驳回信息
                T_PF_APPROVE modelApp = null;
                // The approval record, its detail rows and the finished task are returned through
                // ref parameters by GetApproject.
                List<T_PF_APPROVE_DETAIL> listAppDetail = null;
                T_FM_NOTIFICATION_TASK taskFinish = null;
                string err = string.Empty;
                var isSucc = ApproveCallBackService.GetApproject(model, ref modelApp, ref listAppDetail, ref taskFinish, ref err);
                // A false result and missing approval data are raised as separate exceptions with
                // their own messages.
                if (!isSucc)
                    throw new Exception("驳回失败！");
                if (modelApp == null || listAppDetail == null)
                    throw new Exception("获取驳回信息失败！");
                //修改业务状态
                var entity = GetEntity<T_HM_ORDINARY_TASK_ANALYSIS>(model.DATA_ID, new string[] { "Nav_CreateUser", "Nav_OrdinaryAnalysisPerson.Nav_User" });
                entity.IS_PUBLISH = FOPreMeetingStatusEnum.已驳回;
                //发布通知消息
                T_FM_NOTIFICATION_TASK notice = new T_FM_NOTIFICATION_TASK();
                if (entity.Nav_OrdinaryAnalysisPerson.Any())         //一般任务分析表人员列表
                {
                    // The rejection notice goes to the IS_FIRST analyser. If none is flagged, it
                    // goes to the analyser with the earliest CREATE_TIME. The deadline is 24 hours
                    // and the form code is HM112.
                    var person = entity.Nav_OrdinaryAnalysisPerson.FirstOrDefault(t => t.IS_FIRST);  //第一个分析人
                    if (person == null)
                        person = entity.Nav_OrdinaryAnalysisPerson.OrderBy(t => t.CREATE_TIME).FirstOrDefault();
                    notice = NotificationTaskService.InsertUserNoticeTaskModel("一般任务分析表已被驳回", entity.ID, entity.ORG_ID, person.USER_ID.Value, person.Nav_User.NAME, DateTime.Now, DateTime.Now.AddHours(24), 0, "HM112");
                }
                else
                {
                    // With no analyser rows the notice goes to the record's creator, which
                    // requires CREATER_ID to be set.
                    notice = NotificationTaskService.InsertUserNoticeTaskModel("一般任务分析表已被驳回", entity.ID, entity.ORG_ID, entity.CREATER_ID.Value, entity.Nav_CreateUser.NAME, DateTime.Now, DateTime.Now.AddHours(24), 0, "HM112");
                }
                //保存事务
                UnifiedCommit(() =>
                {
                    if (entity != null)
                        UpdateEntityNoCommit(entity);
                    if (notice != null)
                        UpdateEntityNoCommit(notice);
                    if (modelApp != null)
                        UpdateEntityNoCommit(modelApp);
                    if (listAppDetail != null && listAppDetail.Count > 0)
                        BantchUpdateEntityNoCommit(listAppDetail);
                    if (taskFinish != null)
                        UpdateEntityNoCommit(taskFinish);
                });
                return true;
            });
        }
        #endregion

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_ORDINARY_TASK_ANALYSIS>> Entities([FromBody] KeywordFilter filter)
        {
            // Passing null adds no extra condition, so only the posted filter and the base-class
            // rules select rows.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 排序查询
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_ORDINARY_TASK_ANALYSIS>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Like Entities, with the ordering taken from the filter.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 分页查询
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_ORDINARY_TASK_ANALYSIS> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paging without the department scoping that FullOrderPaged applies.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 排序分页查询
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_ORDINARY_TASK_ANALYSIS> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Ordered paging, again with no extra condition.
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Unlike FullDelete, no child rows are collected before the id is handed to the base
            // helper.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新或新增数据
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_HM_ORDINARY_TASK_ANALYSIS entity)
        {
            // The posted entity is passed to the base helper as is, without FullUpdate's detail,
            // analyser and status handling.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_ORDINARY_TASK_ANALYSIS> entity)
        {
            // A missing body passes null to the base helper through the null-conditional access.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The ids string is passed through unparsed. Like Delete, no child rows are collected
            // first.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 获得单条实体数据
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_HM_ORDINARY_TASK_ANALYSIS> Get([FromBody] KeywordFilter filter)
        {
            // Reads one record through the base helper using only the posted filter.
            return WitEntity(null, filter);
        }
    }
}
