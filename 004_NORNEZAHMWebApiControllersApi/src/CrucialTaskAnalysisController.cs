/*
 * Serves the web API for the key-task analysis form: reading one record for editing, saving it
 * with its detail rows, participants and attachments, deleting it, and moving it through
 * notification and approval. FullUpdate is the main entry. It saves a draft, sends notices to
 * participants, or, when no one else has to act, finishes the form at once through an approval
 * whose callback stores all rows. IdentityUpdate records each participant's sign-off, and the last
 * one closes the form the same way. RejectUpdate and BackUpdate hand approval outcomes to the
 * approve-callback service. FullOrderPaged limits the list to the caller's department tree unless
 * the caller is an admin or belongs to the safety manager's department.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.BaseData.Domain.Entities.FM;
using AppContext = NORNEZA.Infrastructure.Api.AppContext;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    /// <summary>
    /// 关键任务分析服务接口
    /// </summary>
    [Route("api/HM/HMCrucialTaskAnalysis")]
    [Route("api/HM/CrucialTaskAnalysis")]
    public class CrucialTaskAnalysisController : AuthorizeApiController<T_HM_CRUCIAL_TASK_ANALYSIS>
    {
        /// <summary>
        /// 编码规则接口签名
        /// </summary>
        private IPFCodeRuleService CodeRuleService { get; set; }

        /// <summary>
        /// 审批流程权限
        /// </summary>
        private IFMFlowPermitService MFlowPermitService { get; set; }

        /// <summary>
        /// 通知任务接口服务
        /// </summary>
        private IFMNotificationTaskService NotificationTaskService { get; set; }

        /// <summary>
        /// 审批回调服务
        /// </summary>
        private IPFApproveCallBackService ApproveCallBackService { get; set; }

        /// <summary>
        /// Used only by FullOrderPaged, to expand the caller's department into itself plus every
        /// department below it.
        /// </summary>
        private IFMDepartmentService DepartmentService { get; set; }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="codeRuleService">编号规则</param>
        /// <param name="mFlowPermitService">审批流程权限</param>
        /// <param name="notificationTaskService">通知任务服务</param>
        /// <param name="approveCallBackService">审批回调</param>
        /// <param name="departmentService">部门服务</param>
        public CrucialTaskAnalysisController(IPFCodeRuleService codeRuleService, IFMFlowPermitService mFlowPermitService,
            IFMNotificationTaskService notificationTaskService,IPFApproveCallBackService approveCallBackService,IFMDepartmentService departmentService)
        {
            // All five services come from the container, and each action reads them without a null
            // check.
            CodeRuleService = codeRuleService;
            MFlowPermitService = mFlowPermitService;
            NotificationTaskService = notificationTaskService;
            ApproveCallBackService = approveCallBackService;
            DepartmentService = departmentService;
        }
        #region   关键任务危险分析相关处理
        /// <summary>
        ///  获取编辑回显信息
        /// </summary>
        /// <param name="filter">过滤信息</param>
        /// <returns>返回编辑的对象信息</returns>
        [HttpPost]
        [Route("GetEdit")]
        public JsonActionResult<T_HM_CRUCIAL_TASK_ANALYSIS> GetEdit([FromBody] KeywordFilter filter)
        {
            return SafeExecute<T_HM_CRUCIAL_TASK_ANALYSIS>(() =>
            {
                // The record id comes from the filter rule whose Field is "ID". A missing rule, a
                // null value or an empty string all end in error 030017 before any query runs.
                var id = filter.FilterGroup.Rules.FirstOrDefault(t => t.Field == "ID")?.Value?.ToString();

                if (string.IsNullOrEmpty(id)) ThrowError("030017");

                // The include paths load the responsible user and department, participants with
                // their signature image files, and each detail row with its area, operation step
                // and image attachments, so the edit page can render everything from one response.
                var entity = GetEntity<T_HM_CRUCIAL_TASK_ANALYSIS>(id
                    , "Nav_User", "Nav_User.Nav_Department", "Nav_CreateUser", "Nav_OperationAnalyze"
                    , "Nav_CrucialAnalysisPerson", "Nav_CrucialAnalysisPerson.Nav_User", "Nav_CrucialAnalysisPerson.Nav_User.Nav_UserSignFiles", "Nav_CrucialAnalysisPerson.Nav_User.Nav_UserSignFiles.Nav_ImgFile.Nav_File"
                    , "Nav_Details", "Nav_Details.Nav_Area", "Nav_Details.Nav_OperationStep", "Nav_Details.Nav_Files", "Nav_Details.Nav_Files.Nav_ImgFile", "Nav_Details.Nav_Files.Nav_ImgFile.Nav_File");
                // Participant post-processing runs only when at least one participant exists. A
                // record with none comes back as loaded.
                if (entity != null && entity.Nav_CrucialAnalysisPerson.Any())
                {
                    if (entity.IS_PUBLISH == FOPreMeetingStatusEnum.已驳回)
                    {
                        // For a rejected form, CONTEXT is filled with the rejection text from the
                        // approve-callback service so the editor can show why it was sent back.
                        entity.CONTEXT = ApproveCallBackService.RejectContent(entity.ID);
                    }
                    // Participants are ordered by last modification time and then by deal status,
                    // highest first. With equal times, a completed person is listed before an
                    // unfinished one.
                    entity.Nav_CrucialAnalysisPerson = entity.Nav_CrucialAnalysisPerson.OrderBy(t => t.MODIFY_TIME).ThenByDescending(m => m.DEAL_STATUS).ToList();
                }
                return entity;
            });
        }

        /// <summary>
        /// 完整编辑处理(创建与编辑处理)
        /// </summary>
        /// <param name="entity">对象模型</param>
        /// <returns>批量处理结果</returns>
        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody]T_HM_CRUCIAL_TASK_ANALYSIS entity)
        {
            // Validates the incoming graph, splits it into the main record, details, participants
            // and files, then picks one of three outcomes. It saves a draft, saves and sends
            // notices, or finishes at once through an approval whose callback stores everything.
            return SafeExecute(() =>
            {
                var details = entity.Nav_Details;
                // A form needs at least one detail row. An empty or null list fails with error
                // 030015.
                if (details == null || !details.Any())
                {
                    ThrowError("030015");
                }
                var users = entity.Nav_CrucialAnalysisPerson;
                // The child collections are detached from the main record, so the record is saved
                // on its own. Details, participants and files are stored by their own batch saves
                // further down. Status is always reset to draft here and only raised by the
                // publish branches.
                entity.Nav_Details = null;
                entity.Nav_CrucialAnalysisPerson = null;
                entity.Nav_ApproveDetails = null;
                entity.COMPLETE_DATE = null;
                entity.IS_PUBLISH = FOPreMeetingStatusEnum.草稿;

                // The department follows the responsible user's department when the client sent
                // it. Otherwise it falls back to the session department, and that fallback needs a
                // non-null session DepartmentID.
                if (entity.Nav_User != null && entity.Nav_User.Nav_Department != null)
                    entity.DEPARTMENT_ID = entity.Nav_User.Nav_Department.ID;
                else
                    entity.DEPARTMENT_ID = AppContext.CurrentSession.DepartmentID.Value;

                // Attachments of every detail row are collected into this flat list so they can be
                // batch-saved after the details themselves.
                List<T_HM_CRUCIAL_ANALYSIS_FILE> files = new List<T_HM_CRUCIAL_ANALYSIS_FILE>();
                if (details != null && details.Any())
                {
                    //创建时候赋原始值
                    details.ForEach(t =>
                    {
                        // Each detail is tied to the main record and its organization, and each of
                        // its files to that detail's ID. The navigation collections are then
                        // cleared so the details save without their children.
                        t.ORG_ID = entity.ORG_ID;
                        t.CRUCIAL_TASK_ANALYSIS_ID = entity.ID;

                        if (t.Nav_Files != null && t.Nav_Files.Any())
                        {
                            t.Nav_Files.ForEach(t1 =>
                            {
                                t1.ORG_ID = entity.ORG_ID;
                                t1.CRUCIAL_TASK_ANALYSIS_DETAIL_ID = t.ID;
                            });
                            files.AddRange(t.Nav_Files);
                        }
                        t.Nav_Files = null;
                        t.Nav_DetailRisk = null;

                        if (!string.IsNullOrEmpty(t.SafeConfirmsStr))
                        {
                            // A non-empty safety-confirmation text must contain both the
                            // full-width semicolon and the enumeration comma, or error 030020 is
                            // raised. Text with only one of the two separators fails too. An empty
                            // text is accepted.
                            if (!t.SafeConfirmsStr.Contains("；") || !t.SafeConfirmsStr.Contains("、"))
                            {
                                ThrowError("030020");
                            }
                        }
                        if (!string.IsNullOrEmpty(t.SafeMeasuresStr))
                        {
                            // Same two-separator rule for the safety-measures text, failing with
                            // 030021.
                            if (!t.SafeMeasuresStr.Contains("；") || !t.SafeMeasuresStr.Contains("、"))
                            {
                                ThrowError("030021");
                            }
                        }

                        if (!string.IsNullOrEmpty(t.DealMeasuresStr))
                        {
                            // Same two-separator rule for the handling-measures text, failing with
                            // 030022.
                            if (!t.DealMeasuresStr.Contains("；") || !t.DealMeasuresStr.Contains("、"))
                            {
                                ThrowError("030022");
                            }
                        }
                    });
                }

                List<T_FM_NOTIFICATION_TASK> notices = new List<T_FM_NOTIFICATION_TASK>();
                T_FM_NOTIFICATION_TASK task = null;
                var loginUserId = AppContext.CurrentSession.UserID;
                var loginOrgId = AppContext.CurrentSession.OrgId;
                // When the client sends no responsible user, the login user becomes the
                // responsible user.
                entity.USER_ID = entity.USER_ID == null ? loginUserId : entity.USER_ID;
                // This default-type end time is used by every notice except the one sent to the
                // designated first person, which is recomputed below with the PF_251 task type.
                var planEndTime = NotificationTaskService.GetTaskEndTime(FMTASKTYPE.Default, entity.ORG_ID.Value, DateTime.Now);
                if (users != null && users.Any())
                {
                    // Every participant is bound to this record. The login user's own row is
                    // marked completed immediately, because submitting the form counts as their
                    // sign-off.
                    users.ForEach(t =>
                    {
                        t.ORG_ID = entity.ORG_ID;
                        t.CRUCIAL_TASK_ANALYSIS_ID = entity.ID;
                        if (t.USER_ID == loginUserId)
                        {
                            t.DEAL_STATUS = FOUserShiftStatusEnum.已完成;
                        }
                        t.Nav_User = null;
                    });

                    //若不存在第一步数据，则把第一条数据的状态修改为true
                    if (users.FirstOrDefault(t => t.IS_FIRST) == null)
                    {
                        users.Where(i => i == users.First()).ForEach(i => i.IS_FIRST = true);
                    }
                    var userIdTemp = users.Select(t => t.USER_ID).Distinct().ToList();
                    // Loads enabled users among the participants, scoped to the login
                    // organization, only to look up display names for the notices. A user who is
                    // disabled or missing gives a null name.
                    var userTempList = GetEntities<T_FM_USER>(t => t.ENABLE_STATUS == 0 && userIdTemp.Contains(t.ID), new BaseFilter(loginOrgId), "Nav_Department");
                    T_FM_USER loginUser = userTempList.FirstOrDefault(t => t.ID == loginUserId);
                    //是否提交发起流程
                    if (entity.PUBLISH != null && entity.PUBLISH.Equals("SaveAndNotify"))
                    {
                        entity.IS_PUBLISH = FOPreMeetingStatusEnum.WaitProcess;
                        var userids = new List<Guid>();
                        var userTemp = users.FirstOrDefault(t => t.IS_FIRST && t.USER_ID != loginUserId);
                        if (userTemp != null)
                        {
                            userids.Add(userTemp.USER_ID.Value);

                            var userNames = new List<string>();
                            var userNameTemp = userTempList.FirstOrDefault(t => t.ID == userTemp.USER_ID)?.NAME;
                            userNames.Add(userNameTemp);

                            planEndTime = NotificationTaskService.GetTaskEndTime(FMTASKTYPE.PF_251_SERVICE_TASK, entity.ORG_ID.Value, DateTime.Now);
                            //关键任务分析表通知下一步操作人
                            notices = NotificationTaskService.InsertUserNoticeTaskModels("关键任务分析表", entity.ID, entity.ORG_ID, userids, userNames, DateTime.Now, planEndTime, 0, "HM115");
                        }
                        else
                        {
                            // Otherwise every other participant is notified at once with the
                            // HM109_SHOWPRINT form. Example: participants A (login), B, C with A
                            // flagged first gives userTemp null, so B and C are notified and the
                            // status becomes 审批中.
                            userids = users.Where(t => t.USER_ID != null && t.USER_ID != loginUserId).Select(m => m.USER_ID.Value).ToList();
                            if (userids.Any())
                            {
                                entity.IS_PUBLISH = FOPreMeetingStatusEnum.审批中;
                                var userNames = new List<string>();
                                foreach (var user in userids)
                                {
                                    var username = userTempList.FirstOrDefault(t => t.ID == user)?.NAME;
                                    userNames.Add(username);
                                }
                                //关键任务分析表通知下一步操作人
                                notices = NotificationTaskService.InsertUserNoticeTaskModels("关键任务分析表", entity.ID, entity.ORG_ID, userids, userNames, DateTime.Now, planEndTime, 0, "HM109_SHOWPRINT");
                            }
                            else
                            {
                                // With nobody else to act, the form is finished immediately. A
                                // serial code is generated for the approval, and codes[0] is the
                                // first of the comma-separated codes returned.
                                entity.IS_PUBLISH = FOPreMeetingStatusEnum.Finish;
                                var codeFilter = new SystemCodeFilter() { CodeType = 1, Count = 1 };
                                codeFilter.OrgId = entity.ORG_ID;
                                var approveCode = CodeRuleService.NewGenSerial(codeFilter);
                                var codes = approveCode.Split(',');
                                //审批通过并保存关键任务分析表相关数据
                                MFlowPermitService.InsertApprove(codes[0], "HM109", "", entity.ID, "HM109_SHOWPRINT", entity.TaskID, true,
                                   () =>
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
                                   }, null, null, null, null, null, "HM109_SHOWPRINT");
                                return true;
                            }
                        }
                        //是否需要修改发起状态
                        if (entity.TaskID != Guid.Empty)
                        {
                            task = NotificationTaskService.GetTaskFinishModel(entity.TaskID);
                            task.SOURCE_FORMCODE = "HM109_SHOWPRINT";
                        }
                    }

                    // SaveAndNotifyAnother skips the first-person step. It notifies every
                    // non-deleted participant except the login user, each user ID once, and sets
                    // 审批中.
                    if (entity.PUBLISH != null && entity.PUBLISH.Equals("SaveAndNotifyAnother"))
                    {
                        //保存并通知其他人
                        List<Guid> userIds = users.Where(t => !t.IS_DELETED && t.USER_ID != loginUserId).Select(t => t.USER_ID.Value).Distinct().ToList();
                        if (userIds != null && userIds.Any())
                        {
                            entity.IS_PUBLISH = FOPreMeetingStatusEnum.审批中;
                            var userNames = new List<string>();
                            // Names are looked up by a separate query scoped to the record's
                            // organization rather than reusing the list loaded above.
                            var lisUsers = GetEntities<T_FM_USER>(t => t.ENABLE_STATUS == 0 && userIds.Contains(t.ID), new BaseFilter(entity.ORG_ID));
                            foreach (var u in userIds)
                            {
                                var us = lisUsers.FirstOrDefault(t => t.ID == u);
                                userNames.Add(us?.NAME);
                            }
                            //关键任务分析表待签字通知
                            notices = NotificationTaskService.InsertUserNoticeTaskModels("关键任务分析表", entity.ID, entity.ORG_ID, userIds, userNames, DateTime.Now,
                                planEndTime, 0, "HM109_SHOWPRINT");
                            if (entity.TaskID != Guid.Empty)
                            {
                                task = NotificationTaskService.GetTaskFinishModel(entity.TaskID);
                                task.SOURCE_FORMCODE = "HM109_SHOWPRINT";
                            }
                        }
                        else
                        {
                            // No other participants left means the form finishes immediately,
                            // through the same passed-approval path and early return as in the
                            // SaveAndNotify branch.
                            entity.IS_PUBLISH = FOPreMeetingStatusEnum.Finish;
                            SystemCodeFilter codeFilter = new SystemCodeFilter() { CodeType = 1, Count = 1 };
                            codeFilter.OrgId = entity.ORG_ID;
                            var approveCode = CodeRuleService.NewGenSerial(codeFilter);
                            var codes = approveCode.Split(',');
                            //审批通过并保存关键任务分析表相关数据
                            MFlowPermitService.InsertApprove(codes[0], "HM109", "", entity.ID, "HM109_SHOWPRINT", entity.TaskID, true,
                               () =>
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
                               }, null, null, null, null, null, "HM109_SHOWPRINT");
                            return true;
                        }
                    }
                }

                // Reached for a plain save, for either publish option when notices were sent, and
                // when there are no participants. In every case all pending rows are written in
                // one commit with whatever status the branches set.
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
            });
        }

        /// <summary>
        /// 删除关键任务分析表
        /// </summary>
        /// <param name="id">记录id</param>
        /// <returns>删除结果</returns>
        [HttpGet]
        [Route("FullDelete")]
        public JsonActionResult<bool> FullDelete(string id)
        {
            // Removes the record together with its participants, detail rows, detail attachments
            // and detail risk values in one commit.
            return SafeExecute(() =>
            {
                // The id string is compared with each record's ID converted to text. The includes
                // load every child collection whose IDs are needed for the deletes.
                var entity = GetEntity<T_HM_CRUCIAL_TASK_ANALYSIS>(t => t.ID.ToString() == id, false, "Nav_CrucialAnalysisPerson", "Nav_Details", "Nav_Details.Nav_Files", "Nav_Details.Nav_DetailRisk");

                List<Guid> userIds = new List<Guid>();
                List<Guid> fileIds = new List<Guid>();
                List<Guid> detailIds = new List<Guid>();
                List<Guid> riskIds = new List<Guid>();

                if (entity.Nav_CrucialAnalysisPerson != null && entity.Nav_CrucialAnalysisPerson.Any())
                {
                    List<Guid> t = entity.Nav_CrucialAnalysisPerson.Select(t => t.ID).ToList();
                    userIds.AddRange(t);
                }

                if (entity.Nav_Details != null && entity.Nav_Details.Any())
                {
                    List<Guid> t = entity.Nav_Details.Select(t => t.ID).ToList();
                    detailIds.AddRange(t);
                    // Each detail contributes the IDs of its files and risk values. This expects
                    // both collections to be loaded for every detail.
                    entity.Nav_Details.ForEach(t =>
                    {
                        List<Guid> r = t.Nav_Files.Select(m => m.ID).ToList();
                        fileIds.AddRange(r);

                        List<Guid> rt = t.Nav_DetailRisk.Select(m => m.ID).ToList();
                        riskIds.AddRange(rt);
                    });
                }

                // Attachments and risk values are deleted before the details they belong to, and
                // the details before the main record, so child rows go first inside the single
                // commit.
                UnifiedCommit(() =>
                {
                    if (userIds.Any()) //删除参与人员表
                        BantchDeleteEntityNoCommit<T_HM_CRUCIAL_ANALYSIS_PERSON>(userIds);

                    if (fileIds.Any()) //删除附件表
                        BantchDeleteEntityNoCommit<T_HM_CRUCIAL_ANALYSIS_FILE>(fileIds);

                    if (riskIds.Any()) //删除风险值表
                        BantchDeleteEntityNoCommit<T_HM_CRUCIAL_TASK_DETAIL_RISK>(riskIds);

                    if (detailIds.Any()) //删除明细表
                        BantchDeleteEntityNoCommit<T_HM_CRUCIAL_TASK_DETAIL>(detailIds);

                    if (entity != null) //删除主表
                        DeleteEntityNoCommit(entity);
                });
                return true;
            });
        }

        /// <summary>
        /// 发布给参加人员
        /// </summary>
        /// <param name="id">记录的id</param>
        /// <returns>返回应用结果</returns>
        [HttpGet]
        [Route("PublishToIdentify")]
        public JsonActionResult<bool> PublishToIdentify(Guid id)
        {
            // Publishes a saved form to its participants by sending a "to be submitted" notice to
            // the first participant in the loaded list.
            return SafeExecute(() =>
            {
                var entity = GetEntity<T_HM_CRUCIAL_TASK_ANALYSIS>(t => t.ID == id, false, "Nav_CrucialAnalysisPerson");
                List<T_FM_NOTIFICATION_TASK> notices = new List<T_FM_NOTIFICATION_TASK>();
                if (entity.Nav_CrucialAnalysisPerson != null && entity.Nav_CrucialAnalysisPerson.Any())
                {
                    // Status and notice change only when participants exist. Otherwise the record
                    // is written back unchanged.
                    entity.IS_PUBLISH = FOPreMeetingStatusEnum.WaitProcess;
                    List<Guid> userIds = new List<Guid>();
                    // Only the first participant in load order is notified, not the one flagged
                    // IS_FIRST. That participant must have a USER_ID.
                    userIds.Add(entity.Nav_CrucialAnalysisPerson.FirstOrDefault().USER_ID.Value);

                    var userNames = new List<string>();
                    var operName = GetEntity<T_FM_USER>(t => t.ENABLE_STATUS == 0 && userIds.Contains(t.ID));
                    userNames.Add(operName?.NAME);

                    //关键任务分析表待提交通知
                    notices = NotificationTaskService.InsertUserNoticeTaskModels($"表单【{entity.CODE}】关键任务分析表待提交", entity.ID, entity.ORG_ID, userIds, userNames, DateTime.Now, DateTime.Now.AddHours(24), 0, "HM115");
                }

                UnifiedCommit(() =>
                {
                    if (entity != null)
                        UpdateEntityNoCommit(entity);
                    if (notices != null && notices.Any())
                        BantchAddEntityNoCommit(notices);
                });
                return true;
            });
        }

        /// <summary>
        /// 登陆人处理当前的记录
        /// </summary>
        /// <param name="entity">对象信息</param>
        /// <returns>返回处理结果</returns>
        [HttpPost]
        [Route("IdentityUpdate")]
        public JsonActionResult<bool> IdentityUpdate([FromBody] T_HM_CRUCIAL_TASK_ANALYSIS entity)
        {
            // Records the login user's sign-off on a published form. When the sign-off leaves no
            // one pending, the form is closed through a passed approval.
            return SafeExecute(() =>
            {
                var crucial = GetEntity<T_HM_CRUCIAL_TASK_ANALYSIS>(entity.ID, "Nav_CrucialAnalysisPerson");
                var userId = AppContext.CurrentSession.UserID;
                // The participant row is looked up by record and login user. The action expects
                // the caller to be one of the participants.
                var user = GetEntity<T_HM_CRUCIAL_ANALYSIS_PERSON>(t => t.CRUCIAL_TASK_ANALYSIS_ID == crucial.ID && t.USER_ID == userId, new BaseFilter(crucial.ORG_ID.Value));
                user.DEAL_STATUS = FOUserShiftStatusEnum.已完成;
                entity.COMPLETE_DATE = null;
                T_FM_NOTIFICATION_TASK task = null;
                // The count is read from stored data before this sign-off is saved, so the
                // caller's own row still counts if it was unfinished. A value of 1 means the
                // caller is the last one pending, and 0 means nobody is pending.
                int dealCount = GetCount<T_HM_CRUCIAL_ANALYSIS_PERSON>(t => t.CRUCIAL_TASK_ANALYSIS_ID == crucial.ID && t.DEAL_STATUS == FOUserShiftStatusEnum.未完成, new BaseFilter(crucial.ORG_ID.Value));
                //最后一个处理的需要流程走向
                if (dealCount == 0 || dealCount == 1)
                {
                    // Last sign-off: the form is finished, a serial code is generated, and the
                    // passed-approval callback saves the form and the participant row. The closure
                    // reads task, which is only loaded in the other branch.
                    crucial.IS_PUBLISH = FOPreMeetingStatusEnum.Finish;
                    var codeFilter = new SystemCodeFilter() { CodeType = 1, Count = 1 };
                    codeFilter.OrgId = crucial.ORG_ID;
                    var approveCode = CodeRuleService.NewGenSerial(codeFilter);
                    var codes = approveCode.Split(',');
                    //审批通过并保存关键任务分析表相关数据
                    MFlowPermitService.InsertApprove(codes[0], "HM109", "", entity.ID, "HM109_SHOWPRINT", entity.TaskID, true,
                       () =>
                       {
                           if (crucial != null)
                               UpdateEntityNoCommit(crucial);
                           if (user != null)
                               UpdateEntityNoCommit(user);
                           if (task != null)
                               UpdateEntityNoCommit(task);
                       }, null, null, null, null, null, "HM109_SHOWPRINT");
                    return true;
                }
                else
                {
                    // More sign-offs are still pending. The notification the caller came from is
                    // closed and retagged, and the form keeps its status.
                    if (entity.TaskID != Guid.Empty)
                    {
                        task = NotificationTaskService.GetTaskFinishModel(entity.TaskID);
                        task.SOURCE_FORMCODE = "HM109_SHOWPRINT";
                    }
                    UnifiedCommit(() =>
                    {
                        if (crucial != null)
                            UpdateEntityNoCommit(crucial);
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
        /// 返回修改
        /// </summary>
        /// <param name="id">记录的id</param>
        /// <returns>返回处理结果</returns>
        [HttpGet]
        [Route("BackUpdate")]
        public JsonActionResult<bool> BackUpdate(string id)
        {
            return SafeExecute(() =>
            {
                // Rollback is handled by the approve-callback service, keyed by this controller's
                // route path and the record id.
                return ApproveCallBackService.CallBack("HM/HMCrucialTaskAnalysis/BackUpdate", id);
            });
        }

        /// <summary>
        /// 找到风险分析表对应主表风险值信息
        /// </summary>
        /// <param name="filter">过滤条件</param>
        /// <returns>返回关键任务分析表主表对象</returns>
        [HttpPost]
        [Route("GetAnalyzeDetail")]
        public JsonActionResult<T_HM_CRUCIAL_TASK_ANALYSIS> GetAnalyzeDetail([FromBody] KeywordFilter filter)
        {
            // Builds an unsaved analysis whose details are prefilled from the operation-task
            // analysis with the given code. It is used as a template for a new form.
            return SafeExecute(() =>
            {
                T_HM_CRUCIAL_TASK_ANALYSIS crucialTaskAnalysis = new T_HM_CRUCIAL_TASK_ANALYSIS();
                List<T_HM_CRUCIAL_TASK_DETAIL> detailList = new List<T_HM_CRUCIAL_TASK_DETAIL>();
                // An empty keyword skips the lookup and returns an analysis with an empty detail
                // list.
                if (!string.IsNullOrEmpty(filter.Keyword))
                {
                    var analyze = GetEntity<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE>(t => t.CODE == filter.Keyword, false, "Nav_AnalyzeDetails", "Nav_AnalyzeDetails.Nav_OperationStep", "Nav_AnalyzeDetails.Nav_DetailRisk", "Nav_AnalyzeDetails.Nav_WorkPermitType");
                    if (analyze != null && analyze.Nav_AnalyzeDetails != null && analyze.Nav_AnalyzeDetails.Any())
                    {
                        // Only analysis rows that have a work-permit type named something other
                        // than "无" and whose main-task flag is Normal become key-task details.
                        // Example: of three rows with types "无", "动火" and null, only "动火"
                        // qualifies.
                        var details = analyze.Nav_AnalyzeDetails.Where(t => t.Nav_WorkPermitType != null && t.Nav_WorkPermitType.NAME != "无" && t.IS_MAINTASK == WFDisableStatusEnum.Normal).ToList();
                        if (details.Any())
                        {
                            details.ForEach(t =>
                            {
                                // Each new detail copies only the operation step, its navigation
                                // and the cycle type. The detail has no ID or parent link until
                                // FullUpdate assigns them.
                                var detailTemp = new T_HM_CRUCIAL_TASK_DETAIL();
                                detailTemp.OPERATION_STEP_ID = t.OPERATION_STEP_ID;
                                detailTemp.Nav_OperationStep = t.Nav_OperationStep;
                                detailTemp.CYCLE_TYPE = t.CYCLE_TYPE;
                                detailList.Add(detailTemp);
                            });
                        }
                    }
                }
                crucialTaskAnalysis.Nav_Details = detailList;
                return crucialTaskAnalysis;
            });
        }

        /// <summary>
        /// 完整的table数据获取(工作表表单排序)
        /// </summary>
        /// <param name="pageFilter">查询信息</param>
        /// <returns>返回查询结果</returns>
        [HttpPost]
        [Route("FullOrderPaged")]
        public PagedActionResult<T_HM_CRUCIAL_TASK_ANALYSIS> FullOrderPaged([FromBody]KeywordPageFilter pageFilter)
        {
            // Lists analyses with a visibility rule. Admin users and members of the safety
            // manager's department see everything, and everyone else sees only forms of their own
            // department and its descendants.
            var pagedResult = new PagedActionResult<T_HM_CRUCIAL_TASK_ANALYSIS>() { };
            var departmentId = AppContext.CurrentSession.DepartmentID;
            var loginUserId = AppContext.CurrentSession.UserID;
            var userCode = AppContext.CurrentSession.UserCode;
            // The standard data rule is turned off because this method applies its own department
            // filter below.
            pageFilter.IgnoreDataRule = true;
            // The manager department is taken from the first enabled user whose approval role is
            // named "安环部负责人". If there is no such user, the value is null and only the admin check
            // can grant full access.
            var managerDepartId = GetEntity<T_FM_USER>(t => t.Nav_ApproveRole != null && t.Nav_ApproveRole.NAME == "安环部负责人"
                && t.ENABLE_STATUS == 0)?.DEPARTMENT_ID;

            if (userCode == "admin" || departmentId == managerDepartId)
            {
                pagedResult = GetOrderPageEntities<T_HM_CRUCIAL_TASK_ANALYSIS>(null, pageFilter);
            }
            else
            {
                // The service expands the session department into the full tree. Example:
                // department D with child E and grandchild F yields D, E and F. This branch needs
                // the session DepartmentID and the filter's OrgId.
                var departmentIds = new List<Guid>() { departmentId.Value };
                List<Guid> departmentTemp = new List<Guid>() { departmentId.Value };
                DepartmentService.GetDepartmentIds(pageFilter.OrgId.Value, departmentTemp, ref departmentIds);
                if (departmentIds != null && departmentIds.Any())
                {
                    pagedResult = GetOrderPageEntities<T_HM_CRUCIAL_TASK_ANALYSIS>(t => t.DEPARTMENT_ID != null && departmentIds.Contains((Guid)t.DEPARTMENT_ID), pageFilter);
                    if (pagedResult.TotalCount > 0)
                    {
                        // Drafts whose responsible user is the caller get PUBLISH = "true", which
                        // marks them as rows the caller may still publish.
                        pagedResult.Data.ForEach(t =>
                        {
                            if (t.Nav_User.ID == loginUserId && t.IS_PUBLISH == FOPreMeetingStatusEnum.草稿)
                            {
                                t.PUBLISH = "true";
                            }
                        });
                    }
                }
                else
                {
                    // If the department list comes back empty, no data is returned for the page.
                    pagedResult.Data = null;
                }
            }

            return pagedResult;
        }

        /// <summary>
        /// 根据部门id往下找到所有子部门
        /// </summary>
        /// <param name="departmentId">部门id</param>
        /// <param name="departmentIds">部门集合信息</param>
        private void GetDepartmentId(List<Guid> departmentId, ref List<Guid> departmentIds)
        {
            // Appends the given department IDs, then queries their direct children in the login
            // organization and recurses with those. The search stops at a level that has no
            // children.
            var loginOrgId = AppContext.CurrentSession.OrgId;
            departmentIds.AddRange(departmentId);
            var listDepartment = GetEntities<T_FM_DEPARTMENT>(t => t.PARENT_ID != null && departmentId.Contains((Guid)t.PARENT_ID), new BaseFilter(loginOrgId));
            if (listDepartment != null && listDepartment.Any())
            {
                List<Guid> listDepartId = listDepartment.Select(t => t.ID).ToList();
                GetDepartmentId(listDepartId, ref departmentIds);
            }
        }

        /// <summary>
        /// 审核不通过是执行的数据处理方法
        /// </summary>
        /// <param name="model">审批信息</param>
        /// <returns>返回执行结果</returns>
        [HttpPost]
        [Route("RejectUpdate")]
        public JsonActionResult<bool> RejectUpdate([FromBody] T_PF_APPROVE model)
        {
            // Handles a rejected approval. The approve-callback service builds the approval, its
            // details and the finished task, and this method marks the form rejected and notifies
            // the person who must rework it.
            return SafeExecute(() =>
            {
                T_PF_APPROVE modelApp = null;
                List<T_PF_APPROVE_DETAIL> listAppDetail = null;
                T_FM_NOTIFICATION_TASK taskFinish = null;
                var msg = string.Empty;
                // GetApproject fills the three objects by reference. A false result, or a null
                // approval or detail list, aborts with an exception before anything is changed.
                var isExecute = ApproveCallBackService.GetApproject(model, ref modelApp, ref listAppDetail, ref taskFinish, ref msg);
                if (!isExecute)
                {
                    throw new Exception("驳回失败！");
                }
                if (modelApp == null || listAppDetail == null)
                {
                    throw new Exception("获取驳回信息失败！");
                }
                //按需要来处理数据【业务代码数据处理】
                var entity = GetEntity<T_HM_CRUCIAL_TASK_ANALYSIS>(model.DATA_ID, "Nav_CreateUser", "Nav_CrucialAnalysisPerson.Nav_User");
                entity.IS_PUBLISH = FOPreMeetingStatusEnum.已驳回;
                T_FM_NOTIFICATION_TASK notice = new T_FM_NOTIFICATION_TASK();
                if (entity.Nav_CrucialAnalysisPerson.Any())
                {
                    // The rejection notice goes to the participant flagged IS_FIRST, or to the
                    // earliest-created participant when none is flagged. Forms without
                    // participants notify the creator, which needs CREATER_ID and the creator
                    // navigation to be loaded.
                    var result = entity.Nav_CrucialAnalysisPerson.FirstOrDefault(t => t.IS_FIRST);
                    if (result == null)
                        result = entity.Nav_CrucialAnalysisPerson.OrderBy(t => t.CREATE_TIME).FirstOrDefault();
                    //关键任务分析表已被驳回
                    notice = NotificationTaskService.InsertUserNoticeTaskModel("关键任务分析表已被驳回", entity.ID, entity.ORG_ID, result.USER_ID.Value, result.Nav_User.NAME, DateTime.Now, DateTime.Now.AddHours(24), 0, "HM110");
                }
                else
                {
                    notice = NotificationTaskService.InsertUserNoticeTaskModel("关键任务分析表已被驳回", entity.ID, entity.ORG_ID, entity.CREATER_ID.Value, entity.Nav_CreateUser.NAME, DateTime.Now, DateTime.Now.AddHours(24), 0, "HM110");
                }

                
                // The rejected form, the new notice, the updated approval and its details, and the
                // finished task are all written in one commit.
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

        #region crud操作执行
        /// <summary>
        /// 编辑获取绑定对象API接口实现
        /// </summary>
        /// <param name="filter">过滤信息</param>
        /// <returns>返回Json格式获取对象结果信息</returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_CRUCIAL_TASK_ANALYSIS>> Entities([FromBody] KeywordFilter filter)
        {
            // The null first argument means no extra filter expression beyond what the client's
            // filter carries.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 编辑获取绑定对象API接口实现(工作表表单排序)
        /// </summary>
        /// <param name="filter">过滤信息</param>
        /// <returns>返回Json格式获取对象结果信息</returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_CRUCIAL_TASK_ANALYSIS>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Same as Entities, but the results follow the form-defined ordering.
            return WitOrderEntities(null, filter);
        }


        /// <summary>
        /// 分页获取数据的处理接口服务
        /// </summary>
        /// <param name="pageFilter">待查询的过滤信息</param>
        /// <returns>返回分页对象集合</returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_CRUCIAL_TASK_ANALYSIS> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Plain paging without the department visibility rule that FullOrderPaged applies.
            return WitPaged(null, pageFilter);
        }
        /// <summary>
        /// 分页获取数据的处理接口服务(工作表表单排序)
        /// </summary>
        /// <param name="pageFilter">待查询的过滤信息</param>
        /// <returns>返回分页对象集合</returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_CRUCIAL_TASK_ANALYSIS> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Ordered paging, also without the department visibility rule.
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 删除数据的处理接口服务
        /// </summary>
        /// <param name="id">记录id</param>
        /// <returns>返回执行结果</returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Deletes only the main record by id. Unlike FullDelete, it does not collect child
            // rows.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 处理修改数据的接口服务
        /// </summary>
        /// <param name="entity">修改对象集合</param>
        /// <returns>返回执行结果</returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_HM_CRUCIAL_TASK_ANALYSIS entity)
        {
            // Updates the main record as sent, without the detail, participant and notification
            // handling of FullUpdate.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量修改更新
        /// </summary>
        /// <param name="entity">修改的数据信息集合</param>
        /// <returns>返回修改结果</returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody]BatchUpdateModel<T_HM_CRUCIAL_TASK_ANALYSIS> entity)
        {
            // A null request body passes null data through to the base batch update.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除数据处理接口服务
        /// </summary>
        /// <param name="ids">待删除主键id</param>
        /// <returns>返回批量删除结果</returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The ids string is passed unparsed to the base batch delete, which also removes main
            // records only.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 根据id查询唯一记录信息
        /// </summary>
        /// <param name="filter">过滤信息</param>
        /// <returns>返回查询结果对象信息</returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_HM_CRUCIAL_TASK_ANALYSIS> Get([FromBody] KeywordFilter filter)
        {
            // Returns a single record matching the filter, without the includes and participant
            // ordering that GetEdit applies.
            return WitEntity(null, filter);
        }
        #endregion
    }
}
