/*
 * Serves HTTP endpoints for a job-task identification analysis record and its child rows: analysis
 * details with their nested risk rows, participating users and attached files. The save endpoints
 * split the posted object graph into a parent and child lists, stamp each child with the parent's
 * ID and ORG_ID, then write everything either in one UnifiedCommit lambda or, when the record is
 * finished at once, inside the callback handed to MFlowPermitService.InsertApprove. Status moves
 * through FOPreMeetingStatusEnum: 草稿 (draft) on save, 审批中 (in approval) while other participants
 * are notified, 已审批 (approved) when nobody else is left, and 已驳回 (rejected) in RejectUpdate.
 * NotificationTaskService builds reminder notices and, when work is handed on, turns the task
 * named by TaskID into a finished model. Paged listing is limited to a department list unless the
 * user is admin or shares the department of the holder of a fixed approve role.
 */
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.Infrastructure.Api;
using AppContext = NORNEZA.Infrastructure.Api.AppContext;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.Utility;
using Newtonsoft.Json;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using System.Linq.Expressions;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    /// <summary>
    /// The same controller answers under three prefixes; BackUpdate hands CallBack a path string
    /// that starts with the first prefix without its api/ part.
    /// </summary>
    [Route("api/HM/HMOperationTaskDistinguishAnalyze")]   // 老代码兼容
    [Route("api/HM/HMOperationTaskDistinguish")]   // 老代码兼容
    [Route("api/HM/OperationTaskDistinguishAnalyze")]
    public class OperationTaskDistinguishAnalyzeController : AuthorizeApiController<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE>
    {
        /// <summary>
        /// 单据编号服务
        /// </summary>
        private IPFCodeRuleService CodeRuleService { get; set; }

        /// <summary>
        /// 流程许可服务
        /// </summary>
        private IFMFlowPermitService MFlowPermitService { get; set; }
        /// <summary>
        /// 提醒服务
        /// </summary>
        private IFMNotificationTaskService NotificationTaskService { get; set; }

        /// <summary>
        /// APPro回调
        /// </summary>
        private IPFApproveCallBackService ApproveCallBackService { get; set; }
        /// <summary>
        /// 部门服务
        /// </summary>
        private IFMDepartmentService DepartmentService { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="codeRuleService">编号规则服务</param>
        /// <param name="mFlowPermitService">流程许可服务</param>
        /// <param name="notificationTaskService">提醒服务IFMNotificationTaskService</param>
        /// <param name="approveCallBackService">审批回调</param>
        /// <param name="departmentService">部门服务</param>
        public OperationTaskDistinguishAnalyzeController(IPFCodeRuleService codeRuleService, IFMFlowPermitService mFlowPermitService,
            IFMNotificationTaskService notificationTaskService, IPFApproveCallBackService approveCallBackService, IFMDepartmentService departmentService)
        {
            // The stored services are used like this: CodeRuleService yields the serial passed to
            // InsertApprove, MFlowPermitService records approvals, NotificationTaskService builds
            // and finishes reminder tasks, ApproveCallBackService supplies rejection text and
            // callbacks, and DepartmentService expands the department list for paging.
            this.CodeRuleService = codeRuleService;
            this.MFlowPermitService = mFlowPermitService;
            this.NotificationTaskService = notificationTaskService;
            this.ApproveCallBackService = approveCallBackService;
            this.DepartmentService = departmentService;
        }

        #region  自定义接口

        /// <summary>
        /// 获取作业任务识别分析表
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns>作业任务识别分析表</returns>
        [HttpPost, Route("GetEdit")]
        public JsonActionResult<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE> GetEdit([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // The record ID comes from the filter rule whose Field is "ID"; ThrowError is
                // reached when the string form of that rule's value is null or empty.
                string id = filter.FilterGroup.Rules.FirstOrDefault(t => t.Field == "ID").Value.ToString();
                if (string.IsNullOrEmpty(id))
                    ThrowError("060010");
                //获取作业任务
                var entity = GetEntity<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE>(id, "Nav_User.Nav_Department", "Nav_AnalyzeFiles", "Nav_Users",
                        "Nav_AnalyzeDetails", "Nav_CreateUser");
                // Children are queried again instead of being taken from the navigations loaded
                // above, each with its own SelectField list; the same filterTemp is reused, so its
                // SelectField must be replaced before each query.
                if (entity != null)
                {
                    BaseFilter filterTemp = new BaseFilter(filter.OrgId);
                    filterTemp.SelectField = new List<string> { "ID", "SCORE", "Nav_WorkPermitType",
                         "Nav_OperationStep", "Nav_DistinguishAnalyzeH", "Nav_DistinguishAnalyzeL", "Nav_DistinguishAnalyzeE","Nav_DistinguishAnalyzeP",
                         "Nav_DistinguishAnalyzeR", "Nav_DetailRisk.Nav_EvaluateRisk" };
                    var details = GetEntities<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_DETAIL>(t => t.OPERATION_TASK_DISTINGUISH_ANALYZE_ID == entity.ID, filterTemp)
                       .ToList();
                    // Details are ordered by the NAME of their operation step, which relies on
                    // Nav_OperationStep being among the selected fields of the query above.
                    entity.Nav_AnalyzeDetails = details != null ? details.OrderBy(t => t.Nav_OperationStep.NAME).ToList() : null;
                    filterTemp.SelectField = new List<string> { "ID", "DEAL_STATUS", "Nav_User.CODE", "Nav_User.NAME", "Nav_User.Nav_UserSignFiles.Nav_ImgFile.Nav_File" };
                    var users = GetEntities<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_USER>(t => t.OPERATION_TASK_DISTINGUISH_ANALYZE_ID == entity.ID, filterTemp)
                       .ToList();
                    // Users sort by MODIFY_TIME ascending, and ties go by DEAL_STATUS descending;
                    // for two rows modified at the same moment, the one with the higher
                    // DEAL_STATUS value comes first.
                    entity.Nav_Users = users != null ? users.OrderBy(t => t.MODIFY_TIME).ThenByDescending(m => m.DEAL_STATUS).ToList() : null;

                    // Files are assigned as returned, with no ordering applied.
                    filterTemp.SelectField = new List<string> { "ID", "Nav_ImgFile.FILE_NAME", "Nav_ImgFile.Nav_File" };
                    var files = GetEntities<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_FILE>(t => t.OPERATION_TASK_DISTINGUISH_ANALYZE_ID == entity.ID, filterTemp)
                        .ToList();
                    entity.Nav_AnalyzeFiles = files;
                    // For a rejected record, CONTEXT is filled with the rejection content from
                    // ApproveCallBackService; this only changes the returned object and nothing is
                    // saved.
                    if (entity.IS_PUBLISH == FOPreMeetingStatusEnum.已驳回)
                    {
                        entity.CONTEXT = ApproveCallBackService.RejectContent(entity.ID);
                    }
                }
                // When GetEntity finds nothing, the null entity is returned without any child
                // queries.
                return entity;
            });
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="entity">参数</param>
        /// <returns>JSON操作结果</returns>
        [HttpPost, Route("AllUpdate")]
        public JsonActionResult<bool> AllUpdate([FromBody] T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE entity)
        {
            //发起流程
            return SafeExecute(() =>
            {
                //更新作业任务
                var details = entity.Nav_AnalyzeDetails;
                // Saving needs at least one detail row; ThrowError is reached before anything on
                // the entity has been changed.
                if (details == null || !details.Any())
                    ThrowError("030015");

                //获取详情
                var users = entity.Nav_Users;
                // Child lists are kept in locals and the navigations cleared, so
                // UpdateEntityNoCommit writes the parent alone and each child list goes through
                // its own batch save; Nav_ApproveDetails is cleared and not saved anywhere in this
                // method.
                var files = entity.Nav_AnalyzeFiles;
                //保存当前对象
                entity.Nav_AnalyzeDetails = null;
                entity.Nav_Users = null;
                entity.Nav_ApproveDetails = null;
                entity.Nav_AnalyzeFiles = null;

                // Every save restarts as a draft with no completion time, and the PUBLISH branches
                // below may raise the status. DEPARTMENT_ID is replaced only when both Nav_User
                // and its department are present; otherwise the posted value stays.
                entity.COMPLETION_TIME = null;
                entity.IS_PUBLISH = FOPreMeetingStatusEnum.草稿;
                if (entity.Nav_User != null && entity.Nav_User.Nav_Department != null)
                    entity.DEPARTMENT_ID = entity.Nav_User.Nav_Department.ID;
                // Risk rows nested under each detail are flattened into riskList and linked by
                // detail ID, then each Nav_DetailRisk is cleared so risks are saved once, through
                // riskList. Example: details D1 with 3 risks and D2 with none give a riskList of 3
                // rows, all pointing at D1's ID.
                List<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_RISK> riskList = new List<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_RISK>();
                if (details != null && details.Any())
                {
                    details.ForEach(t =>
                    {
                        t.ORG_ID = entity.ORG_ID;
                        t.OPERATION_TASK_DISTINGUISH_ANALYZE_ID = entity.ID;
                        if (t.Nav_DetailRisk != null && t.Nav_DetailRisk.Any())
                        {
                            List<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_RISK> deRisk = t.Nav_DetailRisk.ToList();
                            deRisk.ForEach(x =>
                            {
                                x.OPERATION_TASK_DISTINGUISH_ANALYZE_DETAIL_ID = t.ID;
                                x.ORG_ID = t.ORG_ID;
                                riskList.Add(x);
                            });
                        }
                        t.Nav_DetailRisk = null;
                    });
                }
                if (files != null && files.Any())
                {
                    // Files get the parent's ORG_ID and ID so they attach to this record when
                    // batch-saved.
                    files.ForEach(t =>
                    {
                        t.ORG_ID = entity.ORG_ID;
                        t.OPERATION_TASK_DISTINGUISH_ANALYZE_ID = entity.ID;
                    });
                }

                // The session OrgId scopes the enabled-user lookup below, while the entity's
                // ORG_ID scopes notices and serials. USER_ID of the record becomes the creator
                // when CREATER_ID is set, else the current user.
                var orgId = AppContext.CurrentSession.OrgId;
                List<T_FM_NOTIFICATION_TASK> notices = new List<T_FM_NOTIFICATION_TASK>();
                T_FM_NOTIFICATION_TASK task = null;
                var loginUserId = AppContext.CurrentSession.UserID;
                entity.USER_ID = entity.CREATER_ID != null ? entity.CREATER_ID : loginUserId;
                // endTime is the deadline shared by every notice built in this call, computed by
                // GetTaskEndTime for FMTASKTYPE.识别作业风险 starting from now.
                var endTime = NotificationTaskService.GetTaskEndTime(FMTASKTYPE.识别作业风险, entity.ORG_ID.Value, DateTime.Now);
                // With no users, neither PUBLISH branch runs, and the record is saved as a draft
                // by the UnifiedCommit at the end.
                if (users != null && users.Any())
                {
                    users.ForEach(t =>
                    {
                        t.ORG_ID = entity.ORG_ID;
                        t.OPERATION_TASK_DISTINGUISH_ANALYZE_ID = entity.ID;
                        // The saving user's own participant row is marked 已完成 (completed), and
                        // Nav_User is cleared so the batch save writes only the link row.
                        if (t.USER_ID == loginUserId)
                            t.DEAL_STATUS = FOUserShiftStatusEnum.已完成;
                        t.Nav_User = null;
                    });

                    // 设置一个默认的第一個的人员（如果没有）
                    if (users.FirstOrDefault(t => t.IS_FIRST) == null)
                        users.Where(i => i == users.First()).ForEach(i => i.IS_FIRST = true);

                    // Enabled user records for all distinct participants are loaded once with
                    // their department to supply names for notices; a participant not found here
                    // yields a null name through user?.NAME.
                    List<Guid> userIdTemp = users.Select(t => t.USER_ID).Distinct().ToList();
                    var userAll = GetEntities<T_FM_USER>(t => t.ENABLE_STATUS == ENABLESTATUS.STATUS_00000 && userIdTemp.Contains(t.ID), new BaseFilter(orgId), "Nav_Department");
                    var userCur = userAll.FirstOrDefault(t => t.ID == loginUserId);
                    // SaveAndNotify chooses recipients: if an IS_FIRST participant other than the
                    // saver exists, only that user gets an HM113 notice; otherwise every other
                    // participant gets an HM087_SHOWPRINT notice; with no other participants the
                    // record is approved at once. Example: A (saver, first), B, C has no
                    // first-other user, so B and C are notified; with B marked first, only B is.
                    if (entity.PUBLISH != null && entity.PUBLISH.Equals("SaveAndNotify"))
                    {
                        //保存并提醒审批
                        entity.IS_PUBLISH = FOPreMeetingStatusEnum.审批中;
                        List<Guid> userIds = new List<Guid>();
                        T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_USER userTemp = users.FirstOrDefault(t => (t.IS_FIRST && t.USER_ID != loginUserId));
                        if (userTemp != null)
                        {
                            userIds.Add(userTemp.USER_ID);
                            List<string> userNames = new List<string>();
                            T_FM_USER user = userAll.FirstOrDefault(t => t.ID == userTemp.USER_ID);
                            userNames.Add(user?.NAME);

                            notices = NotificationTaskService.InsertUserNoticeTaskModels("作业任务识别分析表", entity.ID, entity.ORG_ID, userIds, userNames,
                                DateTime.Now, endTime, 0, "HM113");
                        }
                        else
                        { 
                            // Every participant except the current user is collected, in the order
                            // of the users list.
                            userIds = users.Where(t => t.USER_ID != loginUserId).Select(m => m.USER_ID).ToList();   // 排除当前用户
                               if (userIds.Any())
                            {
                                entity.IS_PUBLISH = FOPreMeetingStatusEnum.审批中;
                                List<string> userNames = new List<string>();
                                // Names are appended in the same order as userIds, so the two
                                // lists passed to InsertUserNoticeTaskModels line up index by
                                // index.
                                foreach (Guid user in userIds)
                                {
                                    T_FM_USER user1 = userAll.FirstOrDefault(t => t.ID == user);
                                    userNames.Add(user1?.NAME);
                                }
                                notices = NotificationTaskService.InsertUserNoticeTaskModels("作业任务识别分析表", entity.ID, entity.ORG_ID, userIds, userNames,
                                   DateTime.Now, endTime, 0, "HM087_SHOWPRINT");
                            }
                            else
                            {
                                // Nobody else to notify: the record is approved immediately. One
                                // serial is requested (Count = 1), and the first comma-separated
                                // piece of the returned string is used as the approval code.
                                entity.IS_PUBLISH = FOPreMeetingStatusEnum.已审批;
                                SystemCodeFilter baseFilter = new SystemCodeFilter() { CodeType = 1, Count = 1, OrgId = entity.ORG_ID.Value };
                                //获取危险识别的审批编码
                                var code = CodeRuleService.NewGenSerial(baseFilter);
                                var codes = code.Split(',');
                                // All writes go into the callback given to InsertApprove and the
                                // method returns right after, so neither the task-finishing step
                                // nor the final UnifiedCommit runs on this path; task is still
                                // null here, and entity.TaskID is passed to InsertApprove instead.
                                MFlowPermitService.InsertApprove(codes[0], "HM087", "", entity.ID, "HM087_SHOWPRINT", entity.TaskID, true,
                                  () =>
                                  {
                                      //更新作业任务
                                      if (entity != null)
                                          UpdateEntityNoCommit(entity);
                                      if (details != null && details.Any())
                                          BantchSaveEntityNoCommit(details);
                                      if (riskList != null && riskList.Any())
                                          BantchSaveEntityNoCommit(riskList);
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
                            }
                        }

                       // Reached after either notice branch of SaveAndNotify: when TaskID is set,
                       // the task that opened this form becomes a finished model tagged with
                       // source form HM087_SHOWPRINT and is saved with the rest.
                       if (entity.TaskID != Guid.Empty)
                        {
                            task = NotificationTaskService.GetTaskFinishModel(entity.TaskID);
                            task.SOURCE_FORMCODE = "HM087_SHOWPRINT";
                        }
                    }

                    // SaveAndNotifyAnother notifies every other distinct participant with
                    // HM087_SHOWPRINT and finishes the current task; with no other participant it
                    // approves at once through InsertApprove. Example: A (saver), B, B gives
                    // userIds [B] and a single notice.
                    if (entity.PUBLISH != null && entity.PUBLISH.Equals("SaveAndNotifyAnother"))
                    {
                        List<Guid> userIds = users.Where(t => t.USER_ID != loginUserId).Select(t => t.USER_ID).Distinct().ToList();
                        users.Where(i => i.USER_ID == loginUserId).ForEach(i => i.DEAL_STATUS = FOUserShiftStatusEnum.已完成);  // 设置当前人员答已完成
                        if (userIds != null && userIds.Any())
                        {
                            //保存并指派
                            entity.IS_PUBLISH = FOPreMeetingStatusEnum.审批中;
                            //提醒
                            List<string> userNames = new List<string>();
                            // Names here come from a fresh query scoped by the record's ORG_ID,
                            // not from the userAll list loaded earlier.
                            var allUsers = GetEntities<T_FM_USER>(t => t.ENABLE_STATUS == ENABLESTATUS.STATUS_00000 && userIds.Contains(t.ID), new BaseFilter(entity.ORG_ID));
                            foreach (Guid u in userIds)
                            {
                                T_FM_USER user = allUsers.FirstOrDefault(t => t.ID == u);
                                userNames.Add(user?.NAME);
                            }
                            notices = NotificationTaskService.InsertUserNoticeTaskModels("作业任务识别分析表", entity.ID, entity.ORG_ID, userIds, userNames,
                                DateTime.Now, endTime, 0, "HM087_SHOWPRINT");

                            //结束提醒
                            if (entity.TaskID != Guid.Empty)
                            {
                                task = NotificationTaskService.GetTaskFinishModel(entity.TaskID);
                                task.SOURCE_FORMCODE = "HM087_SHOWPRINT";
                            }
                        }
                        else
                        {
                            // Same immediate approval as in SaveAndNotify: one serial, its first
                            // comma-separated piece as the code, and every write placed in the
                            // InsertApprove callback before returning.
                            entity.IS_PUBLISH = FOPreMeetingStatusEnum.已审批;
                            SystemCodeFilter baseFilter = new SystemCodeFilter() { CodeType = 1, Count = 1, OrgId = entity.ORG_ID.Value };
                            //获取识别作业的审批编码
                            var code = CodeRuleService.NewGenSerial(baseFilter);
                            var codes = code.Split(',');
                            MFlowPermitService.InsertApprove(codes[0], "HM087", "", entity.ID, "HM087_SHOWPRINT", entity.TaskID, true,
                               () =>
                               {
                                   //更新作业任务
                                   if (entity != null)
                                       UpdateEntityNoCommit(entity);
                                   if (details != null && details.Any())
                                       BantchSaveEntityNoCommit(details);
                                   if (riskList != null && riskList.Any())
                                       BantchSaveEntityNoCommit(riskList);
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
                        }
                    }
                }

                // Draft saves and both notify paths end here; the parent is queued first, and
                // details are queued before riskList because each risk row carries its detail's
                // ID, followed by users, files, notices and the finished task.
                UnifiedCommit(() =>
                {
                    //更新作业任务
                    if (entity != null)
                        UpdateEntityNoCommit(entity);
                    if (details != null && details.Any())
                        BantchSaveEntityNoCommit(details);
                    if (riskList != null && riskList.Any())
                        BantchSaveEntityNoCommit(riskList);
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
        /// 删除对象
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns>JSON操作结果</returns>
        [HttpGet, Route("FullDelete")]
        public JsonActionResult<bool> FullDelete(string id)
        {
            return SafeExecute(() =>
            {
                // The record is matched by comparing the string form of its ID with id, and loaded
                // with users, files, details and each detail's risk rows.
                var entity = GetEntity<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE>(t => t.ID.ToString() == id, false, "Nav_Users", "Nav_AnalyzeDetails", "Nav_AnalyzeDetails.Nav_DetailRisk",
                   "Nav_AnalyzeFiles");
                // IDs are gathered per child type so that each type is removed with one batch
                // delete.
                List<Guid> userIds = new List<Guid>();
                List<Guid> fileIds = new List<Guid>();
                List<Guid> detailIds = new List<Guid>();
                List<Guid> riskIds = new List<Guid>();
                if (entity.Nav_Users != null && entity.Nav_Users.Any())
                {
                    var ids = entity.Nav_Users.Select(t => t.ID).ToList();
                    userIds.AddRange(ids);
                }
                if (entity.Nav_AnalyzeFiles != null && entity.Nav_AnalyzeFiles.Any())
                {
                    var ids = entity.Nav_AnalyzeFiles.Select(t => t.ID).ToList();
                    fileIds.AddRange(ids);
                }
                if (entity.Nav_AnalyzeDetails != null && entity.Nav_AnalyzeDetails.Any())
                {
                    var ids = entity.Nav_AnalyzeDetails.Select(t => t.ID).ToList();
                    detailIds.AddRange(ids);
                    // Risk IDs are collected detail by detail, since risks hang under details
                    // rather than under the record itself.
                    entity.Nav_AnalyzeDetails.ForEach(t =>
                    {
                        if (t.Nav_DetailRisk != null && t.Nav_DetailRisk.Any())
                        {
                            var dealIds = t.Nav_DetailRisk.Select(c => c.ID).ToList();
                            riskIds.AddRange(dealIds);
                        }
                    });
                }
                // Deletion runs from the leaves up: users, files, risks, then details (which the
                // risks reference), and the record last, all in one commit.
                UnifiedCommit(() =>
                {
                    if (userIds.Any())
                        BantchDeleteEntityNoCommit<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_USER>(userIds);
                    if (fileIds.Any())
                        BantchDeleteEntityNoCommit<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_FILE>(fileIds);
                    if (riskIds.Any())
                        BantchDeleteEntityNoCommit<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_RISK>(riskIds);
                    if (detailIds.Any())
                        BantchDeleteEntityNoCommit<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_DETAIL>(detailIds);
                    if (entity != null)
                        DeleteEntityNoCommit(entity);
                });
                return true;
            });
        }

        /// <summary>
        /// 编辑状态直接发布
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns>JSON操作结果</returns>
        [HttpGet, Route("PublishToIdentify")]
        public JsonActionResult<bool> PublishToIdentify(Guid id)
        {
            return SafeExecute(() =>
            {
                // Moves a record into approval by notifying a single participant with an HM113
                // notice due 24 hours from now; without participants the record is written back
                // with its status unchanged and no notice.
                var entity = GetEntity<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE>(t => t.ID == id, false, "Nav_Users");
                List<T_FM_NOTIFICATION_TASK> notices = new List<T_FM_NOTIFICATION_TASK>();
                if (entity.Nav_Users != null && entity.Nav_Users.Any())
                {
                    //保存并指派
                    entity.IS_PUBLISH = FOPreMeetingStatusEnum.审批中;
                    //添加提醒
                    List<Guid> userIds = new List<Guid>();
                    // The recipient is the first row of the loaded Nav_Users collection; IS_FIRST
                    // is not consulted here.
                    userIds.Add(entity.Nav_Users.FirstOrDefault().USER_ID);
                    List<string> userNames = new List<string>();
                    // Only an enabled user matching that ID supplies the name; otherwise the name
                    // added is null.
                    T_FM_USER user = GetEntity<T_FM_USER>(t => t.ENABLE_STATUS == ENABLESTATUS.STATUS_00000 && userIds.Contains(t.ID));
                    userNames.Add(user?.NAME);
                    notices = NotificationTaskService.InsertUserNoticeTaskModels("作业任务识别分析表", entity.ID, entity.ORG_ID, userIds, userNames,
                        DateTime.Now, DateTime.Now.AddHours(24), 0, "HM113");
                }
                UnifiedCommit(() =>
                {
                    //更新作业任务
                    if (entity != null)
                        UpdateEntityNoCommit(entity);
                    if (notices != null && notices.Any())
                        BantchAddEntityNoCommit(notices);
                });
                return true;
            });
        }

        /// <summary>
        /// 不发送更新
        /// </summary>
        /// <param name="entity">参数</param>
        /// <returns>JSON操作结果</returns>
        [HttpPost, Route("IdentityUpdate")]
        public JsonActionResult<bool> IdentityUpdate([FromBody] T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE entity)
        {
            return SafeExecute(() =>
            {
                //更新作业任务
                var analyze = GetEntity<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE>(entity.ID, "Nav_Users");
                var loginUserId = AppContext.CurrentSession.UserID;
                // The current user's participant row must exist; it is marked completed in memory
                // and committed later with the record.
                var user = GetEntity<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_USER>(t => t.OPERATION_TASK_DISTINGUISH_ANALYZE_ID == analyze.ID && t.USER_ID == loginUserId,
                    new BaseFilter(analyze.ORG_ID));
                user.DEAL_STATUS = FOUserShiftStatusEnum.已完成;
                analyze.COMPLETION_TIME = null;
                T_FM_NOTIFICATION_TASK task = null;
                // The 未完成 (not completed) count is read from storage before that change is
                // committed, so it still includes the current user if their row was pending.
                // Example: three users, two done and the current one pending, gives 1, which
                // finalizes; two pending including the current user gives 2, which does not.
                int userCount = GetCount<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_USER>(t => t.OPERATION_TASK_DISTINGUISH_ANALYZE_ID == analyze.ID && t.DEAL_STATUS == FOUserShiftStatusEnum.未完成, new BaseFilter(analyze.ORG_ID));
                if (userCount == 0 || userCount == 1)
                {
                    // Finalizing approves the record, takes one serial, and writes analyze and the
                    // user row through the InsertApprove callback; task is null on this path, so
                    // the TaskID is passed to InsertApprove instead of being finished here.
                    analyze.IS_PUBLISH = FOPreMeetingStatusEnum.已审批;
                    SystemCodeFilter baseFilter = new SystemCodeFilter() { CodeType = 1, Count = 1, OrgId = analyze.ORG_ID.Value };
                    //获取危险识别的审批编码
                    var code = CodeRuleService.NewGenSerial(baseFilter);
                    var codes = code.Split(',');
                    MFlowPermitService.InsertApprove(codes[0], "HM087", "", entity.ID, "HM087_SHOWPRINT", entity.TaskID, true,
                            () =>
                            {
                                if (analyze != null)
                                    UpdateEntityNoCommit(analyze);
                                if (user != null)
                                    UpdateEntityNoCommit(user);
                                if (task != null)
                                    UpdateEntityNoCommit(task);
                            });
                    return true;
                }
                else
                {
                    //结束提醒
                    if (entity.TaskID != Guid.Empty)
                    {
                        task = NotificationTaskService.GetTaskFinishModel(entity.TaskID);
                        task.SOURCE_FORMCODE = "HM087_SHOWPRINT";
                    }
                    UnifiedCommit(() =>
                    {
                        if (analyze != null)
                            UpdateEntityNoCommit(analyze);
                        if (user != null)
                            UpdateEntityNoCommit(user);
                        //结束提醒
                        if (task != null)
                            UpdateEntityNoCommit(task);
                    });
                    return true;

                }
            });
        }

        /// <summary>
        /// 待办打开的驳回更新
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns></returns>
        [HttpGet, Route("BackUpdate")]
        public JsonActionResult<bool> BackUpdate(string id)
        {
            return SafeExecute(() =>
            {
                // Delegates entirely to CallBack with a fixed path and the id, returning its bool
                // result.
                return ApproveCallBackService.CallBack("HM/HMOperationTaskDistinguishAnalyze/BackUpdate", id);
            });
        }

        /// <summary>
        /// 作业任务识别分析
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns>作业任务识别分析详情</returns>
        [HttpPost, Route("GetAnalyzeDetail")]
        public JsonActionResult<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE> GetAnalyzeDetail([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // Builds an unsaved analysis prefilled from the job task identification whose CODE
                // equals Keyword: each of its details becomes a new analysis detail carrying only
                // the operation step ID and the step itself, without its risk rows. An empty
                // Keyword or no match returns an analysis with an empty detail list, not null.
                T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE analyze = new T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE();
                List<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_DETAIL> detailList = new List<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_DETAIL>();
                if (!string.IsNullOrEmpty(filter.Keyword))
                {
                    //获取作业任务
                    T_HM_JOBTASK_IDENTIFY identify = GetEntity<T_HM_JOBTASK_IDENTIFY>(t => t.CODE == filter.Keyword, false,
                        "Nav_Details", "Nav_Details.Nav_OperationStep", "Nav_Details.Nav_DetailRisk");
                    if (identify != null && identify.Nav_Details != null && identify.Nav_Details.Any())
                    {
                        identify.Nav_Details.ForEach(t =>
                        {
                            T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_DETAIL analyzeDetail = new T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_DETAIL();
                            analyzeDetail.OPERATION_STEP_ID = t.OPERATION_STEP_ID;
                            analyzeDetail.Nav_OperationStep = t.Nav_OperationStep;
                            detailList.Add(analyzeDetail);
                        });
                    }
                }
                analyze.Nav_AnalyzeDetails = detailList;
                return analyze;
            });
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="pageFilter">分页过滤器</param>
        /// <returns>带分页查询作业任务识别分析表</returns>
        [HttpPost, Route("FullOrderPaged")]
        public PagedActionResult<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE> FullOrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // No SafeExecute wrapper is used here; the result object is built and returned
            // directly.
            PagedActionResult<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE> result = new PagedActionResult<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE>();
            var departmentId = AppContext.CurrentSession.DepartmentID;
            var loginUserId = AppContext.CurrentSession.UserID;
            var loginName = AppContext.CurrentSession.UserCode;
            // IgnoreDataRule is set before either query, and visibility is then limited by the
            // department checks below.
            pageFilter.IgnoreDataRule = true;
            // managerId is the department of the first enabled user whose approve role has the
            // given name, or null when there is none; a session with a null department then also
            // compares equal and sees every record.
            Guid? managerId = GetEntity<T_FM_USER>(t => t.Nav_ApproveRole != null && t.Nav_ApproveRole.NAME == "安环部负责人" && t.ENABLE_STATUS == ENABLESTATUS.STATUS_00000)
                ?.DEPARTMENT_ID;
            if (loginName == "admin" || (departmentId == managerId))
            {
                result = GetOrderPageEntities<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE>(null, pageFilter);
            }
            else
            {
                // Otherwise the session department seeds the list, which
                // DepartmentService.GetDepartmentIds receives by ref and may extend; the Value
                // access requires the session to have a department.
                List<Guid> departmentIds = new List<Guid>() { departmentId.Value };
                List<Guid> departmentIdTemp = new List<Guid>() { departmentId.Value };
                DepartmentService.GetDepartmentIds(pageFilter.OrgId.Value, departmentIdTemp, ref departmentIds);
                if (departmentIds != null && departmentIds.Any())
                {
                    // Only records whose DEPARTMENT_ID is set and in that list are paged.
                    result = GetOrderPageEntities<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE>(t => t.DEPARTMENT_ID != null && departmentIds.Contains((Guid)t.DEPARTMENT_ID), pageFilter);
                    if (result.TotalCount > 0)
                    {
                        result.Data.ForEach(t =>
                        {
                            // On the current page, drafts whose Nav_User is the current user get
                            // PUBLISH set to "true"; this marks returned rows only and is not
                            // saved.
                            if (t.Nav_User.ID == loginUserId && t.IS_PUBLISH == FOPreMeetingStatusEnum.草稿)
                            {
                                t.PUBLISH = "true";
                            }
                        });
                    }
                }
                else
                    result.Data = null;

            }

            return result;
        }

        /// <summary>
        /// 获取部门
        /// </summary>
        /// <param name="departmentId">部门id</param>
        /// <param name="departmentIds">部门ids</param>
        private void GetDepartmentId(List<Guid> departmentId, ref List<Guid> departmentIds)
        {
            // Walks the department tree level by level: adds the given IDs, queries departments
            // whose PARENT_ID is among them, and recurses on the children until a level has none.
            // Example: R with children C1 and C2, and G under C1, yields [R, C1, C2, G] after
            // three queries.
            Guid? orgId = AppContext.CurrentSession.OrgId;
            departmentIds.AddRange(departmentId);
            var actionData = GetEntities<T_FM_DEPARTMENT>(t => t.PARENT_ID != null && departmentId.Contains((Guid)t.PARENT_ID), new BaseFilter(orgId));
            if (actionData != null && actionData.Any())
            {
                List<Guid> ids = actionData.Select(t => t.ID).ToList();
                GetDepartmentId(ids, ref departmentIds);
            }
        }

        /// <summary>
        /// 审批驳回
        /// </summary>
        /// <param name="model">流程</param>
        [HttpPost]
        [Route("RejectUpdate")]
        public JsonActionResult<bool> RejectUpdate([FromBody] T_PF_APPROVE model)
        {
            return SafeExecute(() =>
            {
                T_PF_APPROVE modelApp = null;
                List<T_PF_APPROVE_DETAIL> listAppDetail = null;
                T_FM_NOTIFICATION_TASK taskFinish = null;
                string fristApproveName = string.Empty;
                // GetApproject fills the approval, its details, a finished task and a name through
                // ref parameters; a false result or missing approval data ends in an exception
                // before the record is touched.
                bool run = ApproveCallBackService.GetApproject(model, ref modelApp, ref listAppDetail, ref taskFinish, ref fristApproveName);
                if (!run)
                    throw new Exception("驳回失败！");
                if (modelApp == null || listAppDetail == null)
                    throw new Exception("获取驳回信息失败！");

                // The record is loaded with its creator and participants including their user
                // records, whose names the notice needs.
                T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE entity = GetEntity<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE>(model.DATA_ID, "Nav_CreateUser", "Nav_Users.Nav_User");
                entity.IS_PUBLISH = FOPreMeetingStatusEnum.已驳回;

                T_FM_NOTIFICATION_TASK notice = new T_FM_NOTIFICATION_TASK();
                if (entity.Nav_Users.Any())
                {
                    // The rejection notice (HM088, due in 24 hours) goes to the IS_FIRST
                    // participant, or else to the earliest created one. Example: B created before
                    // C, neither first, so B is notified.
                    var fristUser = entity.Nav_Users.FirstOrDefault(t => t.IS_FIRST);
                    if (fristUser == null)
                        fristUser = entity.Nav_Users.OrderBy(t => t.CREATE_TIME).FirstOrDefault();
                    notice = NotificationTaskService.InsertUserNoticeTaskModel("作业任务识别分析表已被驳回", entity.ID, entity.ORG_ID, fristUser.USER_ID, fristUser.Nav_User.NAME,
                        DateTime.Now, DateTime.Now.AddHours(24), 0, "HM088");
                }
                else
                {
                    // With no participants the creator is notified, which needs CREATER_ID and
                    // Nav_CreateUser to be set.
                    notice = NotificationTaskService.InsertUserNoticeTaskModel("作业任务识别分析表已被驳回", entity.ID, entity.ORG_ID, entity.CREATER_ID.Value, entity.Nav_CreateUser.NAME,
                        DateTime.Now, DateTime.Now.AddHours(24), 0, "HM088");
                }
                // Record, notice, approval, approval details and finished task are committed
                // together; the new notice goes through UpdateEntityNoCommit like the others.
                UnifiedCommit(() =>
                {
                    //更新作业任务
                    if (entity != null)
                        UpdateEntityNoCommit(entity);
                    if (notice != null)
                        UpdateEntityNoCommit(notice);
                    //更新流程
                    if (modelApp != null)
                        UpdateEntityNoCommit(modelApp);
                    //更新流程详情
                    if (listAppDetail != null && listAppDetail.Count > 0)
                        BantchUpdateEntityNoCommit(listAppDetail);
                    //结束提醒
                    if (taskFinish != null)
                        UpdateEntityNoCommit(taskFinish);
                });


                return true;
            });
        }

        /// <summary>
        /// 修改的提交，风险识别
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns>JSON响应结果</returns>
        [HttpPost, Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_HM_OPERATION_TASK_DISTINGUISH entity)
        {
            // Saves a different entity type, T_HM_OPERATION_TASK_DISTINGUISH: users and
            // distinguish details are detached from the parent and batch-saved beside it in one
            // commit. Unlike AllUpdate, children are not stamped with the parent's ID or ORG_ID
            // here, so the posted rows must already carry them.
            return SafeExecute(() =>
            {
                //发送提醒人员
                var users = entity.Nav_Users;
                var distinguishdetails = entity.Nav_DistinguishDetails;
                entity.Nav_Users = null;
                entity.Nav_DistinguishDetails = null;
                UnifiedCommit(() =>
                {
                    //更新作业任务
                    if (entity != null)
                        UpdateEntityNoCommit(entity);
                    if (users != null && users.Any())
                        BantchSaveEntityNoCommit(users);
                    if (distinguishdetails != null && distinguishdetails.Any())
                        BantchSaveEntityNoCommit(distinguishdetails);
                });
                return true;
            });
        }

        #endregion

        #region 通用接口

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns>查询结果</returns>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE>> Entities([FromBody] KeywordFilter filter)
        {
            // The generic endpoints below hand the request straight to the base class Wit*
            // helpers, passing null as the first argument and adding no logic of their own.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 排序查询
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns>查询结果</returns>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 分页查询
        /// </summary>
        /// <param name="pageFilter">分页过滤器</param>
        /// <returns>分页结果</returns>
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 排序分页查询
        /// </summary>
        /// <param name="pageFilter">分页过滤器</param>
        /// <returns>分页结果</returns>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns>JSON操作结果</returns>
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Delete hands the id to WitRealDelete alone; FullDelete is the endpoint that gathers
            // and removes the child rows first.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新或新增
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns>JSON操作结果</returns>
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE entity)
        {
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新
        /// </summary>
        /// <param name="entity">批量数据</param>
        /// <returns>JSON操作结果</returns>
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE> entity)
        {
            // entity?.Data passes null to WitBantchUpdate when no body is bound.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        /// <param name="ids">ID串</param>
        /// <returns>JSON操作结果</returns>
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // ids arrives as a single string and is passed on unparsed.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 获取单条
        /// </summary>
        /// <param name="filter">过滤器</param>
        /// <returns>单条数据</returns>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }

        #endregion

    }

}
