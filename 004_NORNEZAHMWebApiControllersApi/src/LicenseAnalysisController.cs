/*
 * Serves the HTTP API for licensed-work analysis sheets. It loads a sheet for editing and saves it
 * together with its detail rows, files and analysis persons. It also publishes a sheet for others
 * to confirm, records each person's completion, rejects, deletes, and runs paged or plain queries.
 * Most write actions collect their changes in memory and persist them together inside
 * UnifiedCommit, or hand the same save action to the flow-permit service's InsertApprove when the
 * sheet goes straight to approved. Status moves through IS_PUBLISH: FullUpdate saves a draft or
 * starts publishing, IdentityUpdate completes each person's part and can trigger approval, and
 * RejectUpdate marks the sheet rejected, which GetEdit later reads back as reject content.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Api;
using AppContext = NORNEZA.Infrastructure.Api.AppContext;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    ////许可作业分析表
    [Route("api/HM/HMLicenseAnalysis")]
    [Route("api/HM/LicenseAnalysis")]

    public class LicenseAnalysisController : AuthorizeApiController<T_HM_LICENSE_ANALYSIS>
    {
        #region 初始化
        /// <summary>
        /// Injected services: code rules issue approval serial numbers, the flow-permit service
        /// records approvals, the notification service builds and finishes tasks, the approve
        /// callback service supplies reject content and rollbacks, and the department service
        /// expands departments for paging. The controller answers under both
        /// api/HM/HMLicenseAnalysis and api/HM/LicenseAnalysis.
        /// </summary>
        private IPFCodeRuleService CodeRuleService { get; set; }

        private IFMFlowPermitService MFlowPermitService { get; set; }
        private IFMNotificationTaskService NotificationTaskService { get; set; }
        private IPFApproveCallBackService ApproveCallBackService { get; set; }

        private IFMDepartmentService DepartmentService { get; set; }
        public LicenseAnalysisController(
                     IPFCodeRuleService codeRuleService,
                    IFMFlowPermitService mFlowPermitService,
                    IFMNotificationTaskService notificationTaskService,
                    IPFApproveCallBackService approveCallBackService,
                    IFMDepartmentService departmentService
            )
        {
            // Each dependency is assigned once here and read by the actions below; nothing else in
            // the class sets these properties.
            this.CodeRuleService = codeRuleService;
            MFlowPermitService = mFlowPermitService;
            NotificationTaskService = notificationTaskService;
            ApproveCallBackService = approveCallBackService;
            DepartmentService = departmentService;
        }
        #endregion

        /// <summary>
        /// 获取编辑详情
        /// </summary>
        /// <param name="filter"></param>
        [HttpPost("GetEdit")]
        public JsonActionResult<T_HM_LICENSE_ANALYSIS> GetEdit(
       [FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // The record id comes from the filter rule whose Field is "ID". An empty value
                // stops with error 030017 before any query runs.
                string id = filter.FilterGroup.Rules.FirstOrDefault(t => t.Field == "ID").Value.ToString();
                if (string.IsNullOrEmpty(id)) ThrowError("030017");

                // Loads the sheet with its creator, owner and owner's department, the source
                // operation analysis, and the analysis persons down to their signature image
                // files. It also loads each detail's area, permit type, step and attached image
                // files, so the edit form needs nothing further.
                var entity = GetEntity<T_HM_LICENSE_ANALYSIS>(id, new string[] {
                    "Nav_User",
                    "Nav_User.Nav_Department",
                    "Nav_CreateUser",
                    "Nav_OperationAnalyze",
                    "Nav_AnalysisPerson",
                    "Nav_AnalysisPerson.Nav_User",
                     "Nav_AnalysisPerson.Nav_User.Nav_UserSignFiles",
                      "Nav_AnalysisPerson.Nav_User.Nav_UserSignFiles.Nav_ImgFile.Nav_File",

                    "Nav_Details",
                     "Nav_Details.Nav_Area",
                    "Nav_Details.Nav_WorkPermitType",
                    "Nav_Details.Nav_OperationStep",
                    "Nav_Details.Nav_Files",
                     "Nav_Details.Nav_Files.Nav_ImgFile",
                      "Nav_Details.Nav_Files.Nav_ImgFile.Nav_File",
                    });
                if (entity != null && entity.Nav_AnalysisPerson.Any())
                {
                    // Only a rejected sheet gets CONTEXT filled, from the reject content the
                    // approve callback service returns for this id. RejectUpdate is the action
                    // here that sets this status.
                    if (entity.IS_PUBLISH == FOPreMeetingStatusEnum.已驳回)
                    {
                        entity.CONTEXT = ApproveCallBackService.RejectContent(entity.ID);
                    }
                    // Persons are ordered by last modification time, and rows with equal times
                    // show the higher DEAL_STATUS first.
                    entity.Nav_AnalysisPerson = entity.Nav_AnalysisPerson.OrderBy(t => t.MODIFY_TIME).ThenByDescending(m => m.DEAL_STATUS).ToList();
                }

                return entity;
            });
        }

        /// <summary>
        /// 获取编辑完整更新
        /// </summary>
        /// <param name="entity"></param>
        [HttpPost("FullUpdate")]
        public JsonActionResult<bool> FullUpdate(
        [FromBody] T_HM_LICENSE_ANALYSIS entity)
        {
            return SafeExecute(() =>
            {
                // Details are captured before the navigation properties are cleared below. A sheet
                // with no detail rows is refused with 030015.
                var details = entity.Nav_Details;
                if (details == null || !details.Any())
                {
                    ThrowError("030015");
                }

                // The child collections are detached from the sheet, so UpdateEntityNoCommit
                // writes only the sheet row; details, persons and files are saved separately by
                // batch calls. Every save also resets the sheet to draft and clears COMPLETE_DATE,
                // and the publish branches below may raise the status again.
                var users = entity.Nav_AnalysisPerson;
                entity.Nav_Details = null;
                entity.Nav_AnalysisPerson = null;
                entity.Nav_ApproveDetails = null;
                entity.COMPLETE_DATE = null;
                entity.IS_PUBLISH = FOPreMeetingStatusEnum.草稿;
                // DEPARTMENT_ID follows the owner's department when the request carried it;
                // otherwise it takes the session's department, and a session without one makes
                // .Value throw.
                if (entity.Nav_User != null && entity.Nav_User.Nav_Department != null)
                {
                    entity.DEPARTMENT_ID = entity.Nav_User.Nav_Department.ID;
                }
                else
                {
                    entity.DEPARTMENT_ID = AppContext.CurrentSession.DepartmentID.Value;
                }
                var files = new List<T_HM_LICENSE_ANALYSIS_FILE>();
                if (details != null && details.Any())
                {
                    // Each detail is bound to the sheet's org and id, and each of its files to the
                    // detail's id. The files are then moved into one flat list and the navigation
                    // properties are cleared, so every row is saved once through its own batch
                    // call.
                    details.ForEach(t =>
                    {
                        t.ORG_ID = entity.ORG_ID;
                        t.LICENSE_ANALYSIS_ID = entity.ID;
                        if (t.Nav_Files != null && t.Nav_Files.Any())
                        {
                            t.Nav_Files.ForEach(t1 =>
                            {
                                t1.ORG_ID = entity.ORG_ID;
                                t1.LICENSE_ANALYSIS_DETAIL_ID = t.ID;
                            });
                            files.AddRange(t.Nav_Files);
                        }
                        t.Nav_Files = null;
                        t.Nav_DetailRisk = null;
                        // Each non-empty list string must contain both the full-width semicolon
                        // and the enumeration comma. For example, "a、b；c" passes, while "a；b" or
                        // "a、b" fails with 030020 here, 030021 for safety measures or 030022 for
                        // deal measures. Empty strings skip the check.
                        if (!string.IsNullOrEmpty(t.SafeConfirmsStr))
                        {
                            if (!t.SafeConfirmsStr.Contains("；") || !t.SafeConfirmsStr.Contains("、"))
                                ThrowError("030020");
                        }
                        if (!string.IsNullOrEmpty(t.SafeMeasuresStr))
                        {
                            if (!t.SafeMeasuresStr.Contains("；") || !t.SafeMeasuresStr.Contains("、"))
                                ThrowError("030021");
                        }

                        if (!string.IsNullOrEmpty(t.DealMeasuresStr))
                        {
                            if (!t.DealMeasuresStr.Contains("；") || !t.DealMeasuresStr.Contains("、"))
                                ThrowError("030022");
                        }
                    });
                }
                var notices = new List<T_FM_NOTIFICATION_TASK>();
                T_FM_NOTIFICATION_TASK task = null;
                // The session user decides who counts as the editor. The default end time comes
                // from the notice-creation setting and is replaced below only when the first
                // responsible person is notified.
                var loginUserId = AppContext.CurrentSession.UserID;
                var orgId = AppContext.CurrentSession.OrgId;
                // An owner left unset becomes the logged-in user.
                entity.USER_ID = entity.USER_ID.HasValue ? entity.USER_ID : loginUserId;
                var endTime = NotificationTaskService.GetTaskEndTime(FMTASKTYPE.通知公告创建提示, entity.ORG_ID.Value, DateTime.Now);
                if (users != null && users.Any())
                {
                    // Person rows are bound to the sheet. The editor's own row is marked done at
                    // once, so only other persons remain pending. Nav_User is cleared so that the
                    // batch save of person rows carries no user objects.
                    users.ForEach(t =>
                    {
                        t.ORG_ID = entity.ORG_ID;
                        t.LICENSE_ANALYSIS_ID = entity.ID;
                        if (t.USER_ID == loginUserId)
                        {
                            t.DEAL_STATUS = FOUserShiftStatusEnum.已完成;
                        }
                        t.Nav_User = null;
                    });
                    //默认将第一个人员设为首要负责人
                    if (users.FirstOrDefault(t => t.IS_FIRST) == null)
                    {
                        // When no row has IS_FIRST set, the first element of the list becomes the
                        // first responsible person.
                        users.Where(i => i == users.First()).ForEach(i => i.IS_FIRST = true);
                    }
                    var userIdTemp = users.Select(t => t.USER_ID).Distinct().ToList();
                    // Enabled users for all distinct person ids are loaded once, with their
                    // departments, and reused for names in the SaveAndNotify branch.
                    var userAll = GetEntities<T_FM_USER>(t => t.ENABLE_STATUS == 0 && userIdTemp.Contains(t.ID), new BaseFilter(orgId), "Nav_Department");
                    var loginUser = userAll.FirstOrDefault(t => t.ID == loginUserId);
                   
                    // SaveAndNotify has three outcomes. A first responsible person other than the
                    // editor is notified alone with form HM119, and the sheet becomes published.
                    // Otherwise every other person is notified with HM107_SHOWPRINT and the sheet
                    // moves to approving; with no other person at all, it is approved immediately.
                    if (entity.PUBLISH != null && entity.PUBLISH.Equals("SaveAndNotify"))
                    {
                        //保存即发布  
                        entity.IS_PUBLISH = FOPreMeetingStatusEnum.已发布;
                        var userIds = new List<Guid>();
                        var userTemp = users.FirstOrDefault(t => t.IS_FIRST && t.USER_ID != loginUserId);
                        if (userTemp != null)
                        {
                            userIds.Add(userTemp.USER_ID.Value);
                            var userNames = new List<string>();
                            var userModel = userAll.FirstOrDefault(t => t.ID == userTemp.USER_ID);
                            userNames.Add(userModel?.NAME);
                            // This notice's deadline uses the licence-analysis publish-time
                            // setting instead of the default computed above.
                            endTime = NotificationTaskService.GetTaskEndTime(FMTASKTYPE.许可分析表发布时间设置, entity.ORG_ID.Value, DateTime.Now);
                            notices = NotificationTaskService.
                            InsertUserNoticeTaskModels("许可作业分析表", entity.ID, entity.ORG_ID, userIds, userNames, DateTime.Now, endTime, 0, "HM119");
                        }
                        else
                        {
                            // Person rows without a USER_ID are skipped. For example, persons
                            // [editor, A, no user] give userIds [A].
                            userIds = users.Where(t => t.USER_ID != null && t.USER_ID != loginUserId).Select(m => m.USER_ID.Value).ToList();
                            if (userIds.Any())
                            {
                                entity.IS_PUBLISH = FOPreMeetingStatusEnum.审批中;
                                var userNames = new List<string>();
                                foreach (var user in userIds)
                                {
                                    var userModel = userAll.FirstOrDefault(t => t.ID == user);
                                    userNames.Add(userModel?.NAME);
                                }
                                notices = NotificationTaskService.
                                InsertUserNoticeTaskModels("许可作业分析表", entity.ID, entity.ORG_ID, userIds, userNames, DateTime.Now, endTime, 0, "HM107_SHOWPRINT");
                            }
                            else
                            {
                                // With nobody else left to confirm, a serial is generated and the
                                // part before its first comma becomes the approval number.
                                // InsertApprove receives the whole save as an action, so the
                                // method returns here without reaching UnifiedCommit.
                                entity.IS_PUBLISH = FOPreMeetingStatusEnum.已审批;
                                var codeFilter = new SystemCodeFilter
                                {
                                    CodeType = 1,
                                    Count = 1,
                                    OrgId = entity.ORG_ID
                                };
                                var approveNumber = CodeRuleService.NewGenSerial(codeFilter);
                                var approveNumberGroup = approveNumber.Split(',');
                                MFlowPermitService.InsertApprove(approveNumberGroup[0], "HM107", "", entity.ID, "HM107_SHOWPRINT", entity.TaskID, true, new Action(() =>
                                    {
                                        if (entity != null) UpdateEntityNoCommit<T_HM_LICENSE_ANALYSIS>(entity);
                                        if (details != null && details.Any()) BantchSaveEntityNoCommit<T_HM_LICENSE_ANALYSIS_DETAIL>(details);
                                        if (users != null && users.Any()) BantchSaveEntityNoCommit<T_HM_ANALYSIS_PERSON>(users);
                                        if (files != null && files.Any()) BantchSaveEntityNoCommit<T_HM_LICENSE_ANALYSIS_FILE>(files);
                                        if (notices != null && notices.Any()) BantchSaveEntityNoCommit<T_FM_NOTIFICATION_TASK>(notices);

                                        if (task != null) UpdateEntityNoCommit(task);
                                    }));
                                return true;
                            }


                        }
                        // When the request came from a notification task, that task is loaded as
                        // finished and given the print form code, so it is saved with the rest.
                        if (entity.TaskID != Guid.Empty)
                        {
                            task = NotificationTaskService.GetTaskFinishModel(entity.TaskID, "");
                            task.SOURCE_FORMCODE = "HM107_SHOWPRINT";
                        }
                    }
                    // SaveAndNotifyAnother notifies every non-deleted person other than the
                    // editor, deduplicated, with HM107_SHOWPRINT and moves the sheet to approving.
                    // When no such person remains, the sheet is approved at once through
                    // InsertApprove, as in the branch above.
                    if (entity.PUBLISH != null && entity.PUBLISH.Equals("SaveAndNotifyAnother"))
                    {
                        //保存即通知他人
                        var userIds = users.Where(t => !t.IS_DELETED&&t.USER_ID != loginUserId).Select(t => t.USER_ID.Value).Distinct().ToList();
                        if (userIds != null && userIds.Any())
                        {
                            entity.IS_PUBLISH = FOPreMeetingStatusEnum.审批中;
                            var userNames = new List<string>();
                            // Names are looked up again within the sheet's org. A disabled or
                            // missing user adds a null name, which keeps names aligned with
                            // userIds by position.
                            var userAllTemp = GetEntities<T_FM_USER>(t => t.ENABLE_STATUS == 0 && userIds.Contains(t.ID), new BaseFilter(entity.ORG_ID));
                            foreach (var user in userIds)
                            {
                                var userModel = userAllTemp.FirstOrDefault(t => t.ID == user);
                                userNames.Add(userModel?.NAME);
                            }
                            notices = NotificationTaskService.
                            InsertUserNoticeTaskModels("许可作业分析表", entity.ID, entity.ORG_ID, userIds, userNames, DateTime.Now, endTime, 0, "HM107_SHOWPRINT");
                            if (entity.TaskID != Guid.Empty)
                            {
                                task = NotificationTaskService.GetTaskFinishModel(entity.TaskID, "");
                                task.SOURCE_FORMCODE = "HM107_SHOWPRINT";
                            }
                        }
                        else
                        {
                            entity.IS_PUBLISH = FOPreMeetingStatusEnum.已审批;
                            var codeFilter = new SystemCodeFilter
                            {
                                CodeType = 1,
                                Count = 1,
                                OrgId = entity.ORG_ID
                            };
                            var approveNumber = CodeRuleService.NewGenSerial(codeFilter);
                            var approveNumberGroup = approveNumber.Split(',');
                            MFlowPermitService.InsertApprove(approveNumberGroup[0], "HM107", "", entity.ID, "HM107_SHOWPRINT", entity.TaskID, true, new Action(() =>
                            {
                                if (entity != null) UpdateEntityNoCommit<T_HM_LICENSE_ANALYSIS>(entity);
                                if (details != null && details.Any()) BantchSaveEntityNoCommit<T_HM_LICENSE_ANALYSIS_DETAIL>(details);
                                if (users != null && users.Any()) BantchSaveEntityNoCommit<T_HM_ANALYSIS_PERSON>(users);
                                if (files != null && files.Any()) BantchSaveEntityNoCommit<T_HM_LICENSE_ANALYSIS_FILE>(files);
                                if (notices != null && notices.Any()) BantchSaveEntityNoCommit<T_FM_NOTIFICATION_TASK>(notices);
                                if (task != null) UpdateEntityNoCommit(task);
                            }));
                            return true;
                        }
                    }
                }
                // This commit is reached for plain saves, including a sheet with no persons, which
                // stays a draft, and for the notifying branches. All rows are written in this
                // single commit.
                UnifiedCommit(() =>
                {
                    if (entity != null) UpdateEntityNoCommit<T_HM_LICENSE_ANALYSIS>(entity);
                    if (details != null && details.Any()) BantchSaveEntityNoCommit<T_HM_LICENSE_ANALYSIS_DETAIL>(details);
                    if (users != null && users.Any()) BantchSaveEntityNoCommit<T_HM_ANALYSIS_PERSON>(users);
                    if (files != null && files.Any()) BantchSaveEntityNoCommit<T_HM_LICENSE_ANALYSIS_FILE>(files);
                    if (notices != null && notices.Any()) BantchSaveEntityNoCommit<T_FM_NOTIFICATION_TASK>(notices);
                    if (task != null) UpdateEntityNoCommit(task);
                });
                return true;
            });
        }

        /// <summary>
        /// FullDelete removes a sheet together with its person rows, detail files, detail risks and
        /// details, gathering their ids from the loaded graph.
        /// </summary>
        [HttpGet("FullDelete")]
        public JsonActionResult<bool> FullDelete(string id)
        {
            return SafeExecute(() =>
            {
                // The id is compared as text against ID.ToString(), so the query parameter must
                // match the Guid's string form.
                var entity = GetEntity<T_HM_LICENSE_ANALYSIS>(t => t.ID.ToString() == id, false, new string[] {
                    "Nav_AnalysisPerson",
                    "Nav_Details",
                    "Nav_Details.Nav_Files",
                    "Nav_Details.Nav_DetailRisk",
                    });
                var userIds = new List<Guid>();
                var fileIds = new List<Guid>();
                var detailIds = new List<Guid>();
                var riskIds = new List<Guid>();
                if (entity.Nav_AnalysisPerson != null && entity.Nav_AnalysisPerson.Any())
                {
                    var ids = entity.Nav_AnalysisPerson.Select(t => t.ID).ToList();
                    userIds.AddRange(ids);
                }
                if (entity.Nav_Details != null && entity.Nav_Details.Any())
                {
                    var ids = entity.Nav_Details.Select(t => t.ID).ToList();
                    detailIds.AddRange(ids);
                    entity.Nav_Details.ForEach(t =>
                    {
                        // Each detail contributes its file and risk ids. Nav_DetailRisk is
                        // included in the load above so these ids can be gathered.
                        var fileids = t.Nav_Files.Select(m => m.ID).ToList();
                        fileIds.AddRange(fileids);
                        var riskids = t.Nav_DetailRisk.Select(m => m.ID).ToList();
                        riskIds.AddRange(riskids);
                    });
                }
                // Children are deleted before details, and details before the sheet, so no row is
                // removed while rows referring to it remain. All deletes are applied in one
                // commit.
                UnifiedCommit(() =>
                {
                    if (userIds.Any()) BantchDeleteEntityNoCommit<T_HM_ANALYSIS_PERSON>(userIds);
                    if (fileIds.Any()) BantchDeleteEntityNoCommit<T_HM_LICENSE_ANALYSIS_FILE>(fileIds);
                    if (riskIds.Any()) BantchDeleteEntityNoCommit<T_HM_LICENSE_ANALYSIS_DETAIL_RISK>(riskIds);
                    if (detailIds.Any()) BantchDeleteEntityNoCommit<T_HM_LICENSE_ANALYSIS_DETAIL>(detailIds);
                    if (entity != null) DeleteEntityNoCommit<T_HM_LICENSE_ANALYSIS>(entity);
                });
                return true;
            });
        }

        /// <summary>
        /// 发布提交
        /// </summary>
        [HttpGet("PublishToIdentify")]
        public JsonActionResult<bool> PublishToIdentify(Guid id)
        {
            return SafeExecute(() =>
            {
                // Publishing notifies only the first person in the loaded collection, not
                // necessarily the IS_FIRST one, with a 24-hour HM119 task whose title includes the
                // sheet code. A sheet without persons is saved with its status unchanged, and
                // nobody is notified.
                var entity = GetEntity<T_HM_LICENSE_ANALYSIS>(t => t.ID == id, false, new string[] { "Nav_AnalysisPerson" });
                var notices = new List<T_FM_NOTIFICATION_TASK>();
                if (entity.Nav_AnalysisPerson != null && entity.Nav_AnalysisPerson.Any())
                {
                    entity.IS_PUBLISH = FOPreMeetingStatusEnum.已发布;
                    var userIds = new List<Guid>();
                    userIds.Add(entity.Nav_AnalysisPerson.FirstOrDefault().USER_ID.Value);
                    var userNames = new List<string>();
                    var user = GetEntity<BaseData.Domain.Entities.FM.T_FM_USER>(t => t.ENABLE_STATUS == 0 && userIds.Contains(t.ID));
                    userNames.Add(user?.NAME);
                    notices = NotificationTaskService.
                            InsertUserNoticeTaskModels($"表单【{entity.CODE}】作业许可分析表待提交", entity.ID, entity.ORG_ID, userIds, userNames, DateTime.Now, DateTime.Now.AddHours(24), 0, "HM119");
                }
                UnifiedCommit(() =>
                {
                    if (entity != null) UpdateEntityNoCommit<T_HM_LICENSE_ANALYSIS>(entity);
                    // Notices here are added as new rows, whereas FullUpdate passes them to the
                    // batch save.
                    if (notices != null && notices.Any()) BantchAddEntityNoCommit<T_FM_NOTIFICATION_TASK>(notices);
                });
                return true;
            });
        }
        /// <summary>
        /// 现场负责人完成许可分析
        /// </summary>
        /// <param name="entity"></param>
        [HttpPost("IdentityUpdate")]
        public JsonActionResult<bool> IdentityUpdate(
       [FromBody] T_HM_LICENSE_ANALYSIS entity)
        {
            return SafeExecute(() =>
            {
                // Only ID and TaskID are taken from the posted body. The stored sheet and the
                // caller's own person row are loaded fresh, and the caller must have a person row
                // on this sheet.
                var license = GetEntity<T_HM_LICENSE_ANALYSIS>(entity.ID, new string[] { "Nav_AnalysisPerson" });
                var userId = AppContext.CurrentSession.UserID;
                var user = GetEntity<T_HM_ANALYSIS_PERSON>(t => t.LICENSE_ANALYSIS_ID == license.ID && t.USER_ID == userId, new BaseFilter(license.ORG_ID));
                user.DEAL_STATUS = FOUserShiftStatusEnum.已完成;
                license.COMPLETE_DATE = null;
                T_FM_NOTIFICATION_TASK task = null;
                // Open persons are counted in the store before this user's change is committed, so
                // the caller's own row may still be among them; a count of 0 or 1 is treated as
                // all finished. For example, three persons with two already done give a count of
                // 1, and the sheet is approved.
                var endFlag = GetCount<T_HM_ANALYSIS_PERSON>(t => t.LICENSE_ANALYSIS_ID == license.ID && t.DEAL_STATUS == FOUserShiftStatusEnum.未完成, new BaseFilter(license.ORG_ID));
                if (endFlag == 0 || endFlag == 1)
                {
                    // Approval issues a new serial, records it through InsertApprove with the save
                    // as its action, and returns. The notification task stays null on this path.
                    license.IS_PUBLISH = FOPreMeetingStatusEnum.已审批;
                    var codeFilter = new SystemCodeFilter
                    {
                        CodeType = 1,
                        Count = 1,
                        OrgId = license.ORG_ID
                    };
                    var approveNumber = CodeRuleService.NewGenSerial(codeFilter);
                    var approveNumberGroup = approveNumber.Split(',');
                    MFlowPermitService.InsertApprove(approveNumberGroup[0], "HM107", "", entity.ID, "HM107_SHOWPRINT", entity.TaskID, true, new Action(() =>
                        {
                            if (license != null) UpdateEntityNoCommit<T_HM_LICENSE_ANALYSIS>(license);
                            if (user != null) UpdateEntityNoCommit<T_HM_ANALYSIS_PERSON>(user);
                            if (task != null) UpdateEntityNoCommit(task);
                        }));
                    return true;

                }
                else
                {
                    // When others are still pending, the caller's task, if any, is finished, and
                    // the sheet and person row are saved without approval.
                    if (entity.TaskID != Guid.Empty)
                    {
                        task = NotificationTaskService.GetTaskFinishModel(entity.TaskID, "");
                        task.SOURCE_FORMCODE = "HM107_SHOWPRINT";
                    }
                    UnifiedCommit(() =>
                    {
                        if (license != null) UpdateEntityNoCommit<T_HM_LICENSE_ANALYSIS>(license);
                        if (user != null) UpdateEntityNoCommit<T_HM_ANALYSIS_PERSON>(user);
                        if (task != null) UpdateEntityNoCommit(task);
                    });
                }
                return true;
            });
        }
        /// <summary>
        /// 打回修改
        /// </summary>
        [HttpGet("BackUpdate")]
        public JsonActionResult<bool> BackUpdate(string id)
        {
            return SafeExecute(() =>
            {
                // The rollback is delegated to the approve callback service, keyed by this
                // controller's route name and the sheet id.
                return ApproveCallBackService.CallBack("HM/HMLicenseAnalysis/BackUpdate", id);
            });
        }

        /// <summary>
        /// 获取作业任务辨识详情的数据，作业活动步骤和危害和风险
        /// </summary>
        /// <param name="filter"></param>
        [HttpPost("GetAnalyzeDetail")]
        public JsonActionResult<T_HM_LICENSE_ANALYSIS> GetAnalyzeDetail(
       [FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // Builds an unsaved sheet as a template for a new form, with one detail per step
                // of the operation-task analysis whose CODE equals the keyword. An empty keyword
                // or an unknown code returns a sheet with an empty detail list.
                T_HM_LICENSE_ANALYSIS entity = new T_HM_LICENSE_ANALYSIS();
                List<T_HM_LICENSE_ANALYSIS_DETAIL> detailList = new List<T_HM_LICENSE_ANALYSIS_DETAIL>();
                if (!string.IsNullOrEmpty(filter.Keyword))
                {
                    var analyze = GetEntity<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE>(t => t.CODE == filter.Keyword, false, new string[] {
                     "Nav_AnalyzeDetails",
                    "Nav_AnalyzeDetails.Nav_OperationStep",
                    "Nav_AnalyzeDetails.Nav_DetailRisk",
                    "Nav_AnalyzeDetails.Nav_WorkPermitType",
                        });
                    if (analyze != null && analyze.Nav_AnalyzeDetails != null && analyze.Nav_AnalyzeDetails.Any())
                    {
                        // Steps without a work-permit type, or whose type is named 无, are left
                        // out. Only the step id, the step and the cycle type are copied, so the
                        // new details carry no area, files or risks.
                        var details = analyze.Nav_AnalyzeDetails.Where(t => t.Nav_WorkPermitType != null && t.Nav_WorkPermitType.NAME != "无").ToList();
                        if (details.Any())
                        {
                            details.ForEach(t =>
                            {
                                var detail = new T_HM_LICENSE_ANALYSIS_DETAIL();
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
        /// 全分页查询
        /// </summary>
        /// <param name="pageFilter">查询参数</param>
        [HttpPost("FullOrderPaged")]
        public PagedActionResult<T_HM_LICENSE_ANALYSIS> FullOrderPaged(
        [FromBody] KeywordPageFilter pageFilter)
        {
            // Paging skips the generic data rules and applies its own visibility. The admin
            // account, or a user in the same department as the enabled user holding the 安环部负责人
            // approve role, sees every sheet.
            PagedActionResult<T_HM_LICENSE_ANALYSIS> paged = new PagedActionResult<T_HM_LICENSE_ANALYSIS>();
            var departmentId = AppContext.CurrentSession.DepartmentID;
            var loginUserId = AppContext.CurrentSession.UserID;
            var userCode = AppContext.CurrentSession.UserCode;
            pageFilter.IgnoreDataRule = true;//直接设置不应用数据权限
            var safeLeaderId = GetEntity<T_FM_USER>(t => t.Nav_ApproveRole != null && t.Nav_ApproveRole.NAME == "安环部负责人"&&t.ENABLE_STATUS==0)?.DEPARTMENT_ID;
            // When no such role holder exists, safeLeaderId is null, and this branch then matches
            // only admin or a session with no department.
            if (userCode=="admin"||departmentId== safeLeaderId)
            {
                paged = GetOrderPageEntities((Expression<Func<T_HM_LICENSE_ANALYSIS, bool>>)null, pageFilter);
            }
            else
            {
                //当前登录部门范围内的
                var departmentIds = new List<Guid>();
                // Everyone else sees sheets whose DEPARTMENT_ID is in this list. It starts with
                // the user's own department, and the department service may append more for the
                // filter's org through the ref list; repeats do not affect Contains.
                departmentIds.AddRange(new List<Guid> { departmentId.Value });
                DepartmentService.GetDepartmentIds((Guid)pageFilter.OrgId, new List<Guid> { departmentId.Value }, ref departmentIds);
                if (departmentIds != null && departmentIds.Any())
                {
                    paged = GetOrderPageEntities((t) => t.DEPARTMENT_ID != null && departmentIds.Contains(t.DEPARTMENT_ID.Value), pageFilter);
                    if (paged.TotalCount>0)
                    {
                        // On the returned page, the viewer's own drafts get PUBLISH set to "true"
                        // as a response flag only; nothing is saved.
                        paged.Data.ForEach(t => {
                            if (t.Nav_User.ID == loginUserId && t.IS_PUBLISH == FOPreMeetingStatusEnum.草稿)
                        {
                                t.PUBLISH = "true";
                            }
                        });
                    }
                }
                else paged.Data = null;
            }
            return paged;
        }

        /// <summary>
        /// 递归查询部门记录ID
        /// </summary>
        /// <param name="departmentId">上一级部门ID</param>
        /// <param name="departmentIds">返回所有部门ID</param>
        private void GetDepartmentId(List<Guid> departmentId, ref List<Guid> departmentIds)
        {
            // Walks the department tree one level per call. The given ids are appended, their
            // direct children in the session org are queried, and recursion continues until a
            // level has no children. For example, [A] with child B, and B with child C, yields A,
            // B and C over three calls.
            var orgId = AppContext.CurrentSession.OrgId;
            departmentIds.AddRange(departmentId);
            var departments = GetEntities<BaseData.Domain.Entities.FM.T_FM_DEPARTMENT>(t => t.PARENT_ID != null && departmentId.Contains((Guid)t.PARENT_ID), new BaseFilter(orgId));
            if (departments != null && departments.Any())
            {
                var ids = departments.Select(t => t.ID).ToList();
                GetDepartmentId(ids, ref departmentIds);
            }
        }

        /// <summary>
        /// 驳回更新
        /// </summary>
        /// <param name="model"></param>
        [HttpPost("RejectUpdate")]
        public JsonActionResult<bool> RejectUpdate(
       [FromBody] T_PF_APPROVE model)
        {
            return SafeExecute(() =>
            {
                T_PF_APPROVE modelApp = null;
                List<T_PF_APPROVE_DETAIL> listAppDetail = null;
                T_FM_NOTIFICATION_TASK taskFinish = null;

                string err = string.Empty;
                // GetApproject fills the approval, its detail rows and the task to finish through
                // ref parameters. A false result or missing approval data aborts with an exception
                // before the sheet is touched.
                var flag = ApproveCallBackService.GetApproject(model, ref modelApp, ref listAppDetail, ref taskFinish, ref err);
                if (!flag)
                    throw new Exception("驳回失败！");
                if (modelApp == null || listAppDetail == null)
                    throw new Exception("获取驳回信息失败！");
                // The sheet is found by the approval's DATA_ID and marked rejected, which makes
                // GetEdit load the reject content.
                var entity = GetEntity<T_HM_LICENSE_ANALYSIS>(model.DATA_ID, new string[] { "Nav_CreateUser",
                    "Nav_AnalysisPerson.Nav_User"});
                entity.IS_PUBLISH = FOPreMeetingStatusEnum.已驳回;
                var notice = new T_FM_NOTIFICATION_TASK();
                if (entity.Nav_AnalysisPerson.Any())
                {
                    // The rejection notice goes to the IS_FIRST person, or else the
                    // earliest-created person. A sheet without persons notifies its creator
                    // instead. Each recipient gets a 24-hour HM108 task.
                    var user = entity.Nav_AnalysisPerson.FirstOrDefault(t => t.IS_FIRST);
                    if (user == null)
                        user = entity.Nav_AnalysisPerson.OrderBy(t => t.CREATE_TIME).FirstOrDefault();
                    notice = NotificationTaskService.
                    InsertUserNoticeTaskModel("许可作业分析表已被驳回", entity.ID, entity.ORG_ID, user.USER_ID.Value,
                    user.Nav_User.NAME, DateTime.Now, DateTime.Now.AddHours(24), 0, "HM108");
                }
                else
                {
                    notice = NotificationTaskService.
                InsertUserNoticeTaskModel("许可作业分析表已被驳回", entity.ID, entity.ORG_ID, entity.CREATER_ID.Value,
                entity.Nav_CreateUser.NAME, DateTime.Now, DateTime.Now.AddHours(24), 0, "HM108");
                }


                // The sheet, notice, approval record, approval details and finished task are
                // written in one commit.
                UnifiedCommit(() =>
                {
                    if (entity != null) UpdateEntityNoCommit(entity);
                    if (notice != null) UpdateEntityNoCommit(notice);
                    if (modelApp != null) UpdateEntityNoCommit(modelApp);
                    //子表数据
                    if (listAppDetail != null && listAppDetail.Count > 0) BantchUpdateEntityNoCommit(listAppDetail);
                    if (taskFinish != null) UpdateEntityNoCommit(taskFinish);
                });
                return true;

            });
        }

        [HttpPost("Entities")]
        public JsonActionResult<IEnumerable<T_HM_LICENSE_ANALYSIS>> Entities(
         [FromBody] KeywordFilter filter)
        {
            // The generic endpoints below pass no extra condition, leave selection to the posted
            // filter and delegate to the base controller's helpers.
            return WitEntities((Expression<Func<T_HM_LICENSE_ANALYSIS, bool>>)null, filter);
        }

        [HttpPost("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_LICENSE_ANALYSIS>> OrderEntities(
        [FromBody] KeywordFilter filter)
        {
            return WitOrderEntities((Expression<Func<T_HM_LICENSE_ANALYSIS, bool>>)null, filter);
        }

        [HttpPost("Paged")]
        public PagedActionResult<T_HM_LICENSE_ANALYSIS> Paged(
        [FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged((Expression<Func<T_HM_LICENSE_ANALYSIS, bool>>)null, (BasePageFilter)pageFilter);
        }

        [HttpPost("OrderPaged")]
        public PagedActionResult<T_HM_LICENSE_ANALYSIS> OrderPaged(
         [FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged((Expression<Func<T_HM_LICENSE_ANALYSIS, bool>>)null, (BasePageFilter)pageFilter);
        }

        [HttpGet("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Delete and BatchDelete work by id through the base helpers. FullDelete, by contrast,
            // gathers and deletes the child rows explicitly here.
            return WitRealDelete(id);
        }

        [HttpPost("Update")]
        public JsonActionResult<bool> Update(
        [FromBody] T_HM_LICENSE_ANALYSIS entity)
        {
            return WitUpdate(entity);
        }

        [HttpPost("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate(
        [FromBody] BatchUpdateModel<T_HM_LICENSE_ANALYSIS> entity)
        {
            // A null body yields a null list for the batch update helper.
            return WitBantchUpdate(entity?.Data);
        }

        [HttpGet("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return WitRealBatchDelete(ids);
        }

        [HttpPost("Get")]
        public JsonActionResult<T_HM_LICENSE_ANALYSIS> Get(
       [FromBody] KeywordFilter filter)
        {
            return WitEntity((Expression<Func<T_HM_LICENSE_ANALYSIS, bool>>)null, filter);
        }
    }
}
