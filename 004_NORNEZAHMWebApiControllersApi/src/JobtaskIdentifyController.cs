/*
 * Serves the HTTP endpoints for job task identification forms: a header with detail rows per
 * operation step, each carrying posts and risks, plus identifying users and files. FullGet builds
 * an unsaved form from the caller's department list, and FullUpdate splits a posted form into its
 * child collections and saves them. Depending on PUBLISH, FullUpdate keeps the form as a draft,
 * sends notification tasks to other identifiers, or sends it straight to approval through
 * InsertApprove. IdentityUpdate, PublishToIdentify, RejectUpdate and ArchiveUpdate move a stored
 * form between IS_PUBLISH states, and FullDelete removes a form with its children. Writes are
 * staged with the NoCommit helpers and flushed either by UnifiedCommit or inside the callback
 * given to InsertApprove, and each request takes one of these paths, not both.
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
using AutoMapper;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using AppContext = NORNEZA.Infrastructure.Api.AppContext;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    /// <summary>
    /// 作业任务识别表控制器
    /// </summary>
    [Route("api/HM/HMJobtaskIdentify")]
    [Route("api/HM/JobtaskIdentify")]
    public class JobtaskIdentifyController : AuthorizeApiController<T_HM_JOBTASK_IDENTIFY>
    {
        /// <summary>
        /// Issues serials: CodeType 504 for a form's own CODE when it has none, and CodeType 1 for
        /// the serial handed to InsertApprove when a form goes to approval. Only the first of the
        /// comma-separated results is used.
        /// </summary>
        private IPFCodeRuleService CodeRuleService { get; set; }

        /// <summary>
        /// Starts the approval flow through InsertApprove, which on the approval paths also
        /// receives the staged writes as a callback.
        /// </summary>
        private IFMFlowPermitService MFlowPermitService { get; set; }

        /// <summary>
        /// Creates the notification task models for identifiers, computes deadlines with
        /// GetTaskEndTime, and builds the finish model for the task a form was opened from.
        /// </summary>
        private IFMNotificationTaskService NotificationTaskService { get; set; }

        /// <summary>
        /// Handles the approval callback behind BackUpdate, unpacks a rejection in RejectUpdate and
        /// supplies the reject text shown by GetEdit.
        /// </summary>
        private IPFApproveCallBackService ApproveCallBackService { get; set; }

        /// <summary>
        /// Expands a department into a department ID list for FullGet and FullOrderPaged.
        /// </summary>
        private IFMDepartmentService DepartmentService { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="codeRuleService"></param>
        /// <param name="mFlowPermitService"></param> 
        /// <param name="notificationTaskService"></param> 
        /// <param name="approveCallBackService"></param>
        /// <param name="departmentService"></param>
        public JobtaskIdentifyController(IPFCodeRuleService codeRuleService, IFMFlowPermitService mFlowPermitService, IFMNotificationTaskService notificationTaskService, IPFApproveCallBackService approveCallBackService, IFMDepartmentService departmentService)
        {
            this.CodeRuleService = codeRuleService;
            this.MFlowPermitService = mFlowPermitService;
            this.NotificationTaskService = notificationTaskService;
            this.ApproveCallBackService = approveCallBackService;
            this.DepartmentService = departmentService;
        }

        /// <summary>
        /// 获取作业任务识别表分页
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("FullGet")]
        public JsonActionResult<T_HM_JOBTASK_IDENTIFY> FullGet([FromBody] KeywordFilter filter)
        {
            // Builds a new, unsaved form without reading any stored form. The user named by
            // Keyword, or the caller, fixes ORG_ID and DEPARTMENT_ID. Enabled risk evaluations
            // owned by that user's department list and matching its level pick the operation
            // steps, and each operation link for those steps becomes one detail row with its
            // posts.
            return SafeExecute(() =>
            {
                //查询符合风险评估作业活动的作业条件
                var IDENTIFY = new T_HM_JOBTASK_IDENTIFY();

                List<T_HM_JOBTASK_IDENTIFY_DETAIL> detailList = new List<T_HM_JOBTASK_IDENTIFY_DETAIL>();

                // An empty Keyword falls back to the session user, so the client can omit it to
                // prefill for itself. A non-empty Keyword must parse as a Guid, or Guid.Parse
                // throws.
                if (String.IsNullOrEmpty(filter.Keyword))
                {
                    filter.Keyword = AppContext.CurrentSession.UserID.ToString();
                }

                var user = GetEntity<T_FM_USER>(t => t.ID == Guid.Parse(filter.Keyword) && t.ENABLE_STATUS == (int)FMEnableStatus.Enable, false, "Nav_Department");
                // The department type is compared against T_HM_EVALUATE_RISK.LEVEL below, and a
                // user without a loaded department is treated as type 3. Example: DEPARTMENT_TYPE
                // 1 keeps only evaluations whose LEVEL casts to 1.
                var type = user.Nav_Department == null ? 3 : user.Nav_Department?.DEPARTMENT_TYPE;

                IDENTIFY.ORG_ID = user.ORG_ID;
                IDENTIFY.DEPARTMENT_ID = user.DEPARTMENT_ID;

                List<Guid> departmentIds = new List<Guid>();
                // The user's own department is seeded first, and the list is passed by ref so
                // GetDepartmentIds can extend it. Evaluations owned by any department in the
                // resulting list are matched.
                departmentIds.Add(user.DEPARTMENT_ID.Value);
                DepartmentService.GetDepartmentIds(user.ORG_ID.Value, new List<Guid>() { user.DEPARTMENT_ID.Value }, ref departmentIds);

                // Step IDs are made distinct, so a step with several matching evaluations is
                // looked up once. Evaluations without a step are excluded.
                var stepIds = GetEntities<T_HM_EVALUATE_RISK>(t => departmentIds.Contains(t.DEPARTMENT_LIABLE_ID.Value) && t.OPERATION_STEP_ID != null && t.STATUS == (int)FOStatus.Enable && ((int?)t.LEVEL) == type, new BaseFilter(user.ORG_ID)).Select(t => t.OPERATION_STEP_ID).Distinct().ToList();

                // Post and step navigations are loaded here because the detail rows copy Nav_Post
                // and Nav_OperationStep and read their NAME values.
                var linkEntities = GetEntities<T_HM_OPERATION_LINK>(t => stepIds.Contains(t.OPERATION_STEP_ID), new BaseFilter(user.ORG_ID), "Nav_LinkPost", "Nav_LinkPost.Nav_Post", "Nav_OperationStep");

                if (linkEntities != null && linkEntities.Any())
                {
                    linkEntities.ForEach(t =>
                    {
                        List<T_HM_JOBTASK_IDENTIFY_DETAIL_POST> postList = new List<T_HM_JOBTASK_IDENTIFY_DETAIL_POST>();

                        List<String> detailPost = new List<String>();
                        String postName = "";

                        // One detail is created per operation link, not per step, so two links for
                        // the same step give two detail rows.
                        T_HM_JOBTASK_IDENTIFY_DETAIL detail = new T_HM_JOBTASK_IDENTIFY_DETAIL();
                        detail.ORG_ID = user.ORG_ID;
                        detail.JOBTASK_IDENTIFY_ID = IDENTIFY.ID;
                        if (t.Nav_LinkPost != null && t.Nav_LinkPost.Any())
                        {
                            t.Nav_LinkPost.ForEach(x =>
                            {
                                T_HM_JOBTASK_IDENTIFY_DETAIL_POST post = new T_HM_JOBTASK_IDENTIFY_DETAIL_POST();
                                post.ORG_ID = t.ORG_ID;
                                // Posts are keyed to detail.ID, and the detail to IDENTIFY.ID, as
                                // those new objects hold them now. FullUpdate stamps these keys
                                // again before saving.
                                post.JOBTASK_IDENTIFY_DETAIL_ID = detail.ID;
                                post.POST_ID = x.POST_ID;
                                post.Nav_Post = x.Nav_Post;
                                // postName is overwritten for each post and collected into
                                // detailPost, which feeds the comma-joined DetailPost text. A post
                                // without a loaded Nav_Post adds an empty slot to that text.
                                postName = x.Nav_Post?.NAME;
                                detailPost.Add(postName);
                                postList.Add(post);
                            });
                        }
                        detail.OPERATION_STEP_ID = t.OPERATION_STEP_ID;
                        detail.Nav_OperationStep = t.Nav_OperationStep;
                        // The post list is made distinct on POST_ID, while the joined name text
                        // keeps every link post. A post listed twice on one link therefore shows
                        // once in Nav_DetailPost and twice in DetailPost.
                        detail.Nav_DetailPost = postList.Distinct(t => t.POST_ID).ToList();
                        detail.DetailPost = String.Join(",", detailPost);
                        detail.OperationStepName = t.Nav_OperationStep?.NAME;
                        detail.CYCLE_TYPE = t.CYCLE_TYPE;
                        detailList.Add(detail);
                    });
                }

                // Details are returned sorted by operation step name. When no links were found,
                // the list is empty.
                IDENTIFY.Nav_Details = detailList.OrderBy(t => t.Nav_OperationStep.NAME).ToList();

                return IDENTIFY;
            });
        }

        /// <summary>
        /// 保存作业任务识别表
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_HM_JOBTASK_IDENTIFY entity)
        {
            // Saves a posted form in one of three modes chosen by PUBLISH. Any other value keeps
            // the form as a draft. SaveAndNotify and SaveAndNotifyAnother notify other identifiers
            // or, when nobody else is left, send the form straight to approval. A form with no
            // identifying users goes to ThrowError("030018") in every mode.
            return SafeExecute(() =>
            {
                // The child collections are taken out before the navigations are cleared, so the
                // header is updated alone and each collection is batch-saved afterwards.
                var details = entity.Nav_Details;
                var identityUsers = entity.Nav_IdentifyUser;
                var files = entity.Nav_Files;

                //取得所有子集
                entity.Nav_Details = null;
                entity.Nav_IdentifyUser = null;
                entity.Nav_ApproveDetails = null;
                entity.Nav_Files = null;
                //初始化空值
                entity.COMPLETE_DATE = null;

                // Every save starts from draft, and the publish branches below overwrite this
                // status when they notify or approve.
                entity.IS_PUBLISH = FOPreMeetingStatusEnum.草稿;

                entity.Nav_CreateUser = null;

                entity.COMPLETE_DATE = DateTime.Now;

                // A missing ORG_ID comes from the session. Details, posts, risks, files and
                // identifiers all inherit this value below.
                entity.ORG_ID = entity.ORG_ID == null ? AppContext.CurrentSession.OrgId : entity.ORG_ID;

                // Nav_CreateUser was set to null just above, so at this point DEPARTMENT_ID is
                // taken from the session's department.
                if (entity.Nav_CreateUser != null && entity.Nav_CreateUser.Nav_Department != null)
                    entity.DEPARTMENT_ID = entity.Nav_CreateUser.Nav_Department.ID;
                else
                    entity.DEPARTMENT_ID = AppContext.CurrentSession.DepartmentID.Value;

                //还没编码的编码
                if (string.IsNullOrEmpty(entity.CODE))
                {
                    // Only a form without CODE gets one, so re-saving a form keeps its existing
                    // code.
                    SystemCodeFilter SysFiter = new SystemCodeFilter();
                    SysFiter.CodeType = 504;
                    SysFiter.Count = 1;
                    SysFiter.OrgId = entity.ORG_ID;
                    var SerialNoString = CodeRuleService.NewGenSerial(SysFiter);
                    //取第一个编码
                    string[] SerialArrays = SerialNoString.Split(',');
                    // NewGenSerial returns a comma-separated list, and only the first element is
                    // used.
                    entity.CODE = SerialArrays[0];
                }

                List<T_HM_JOBTASK_IDENTIFY_DETAIL_RISK> riskList = new List<T_HM_JOBTASK_IDENTIFY_DETAIL_RISK>();
                List<T_HM_JOBTASK_IDENTIFY_DETAIL_POST> postList = new List<T_HM_JOBTASK_IDENTIFY_DETAIL_POST>();

                // Flattens the detail tree. Each post and risk is stamped with its detail's ID and
                // ORG_ID and moved into postList or riskList. The detail's nested collections and
                // step navigation are then cleared, so only the detail row itself goes into the
                // details batch.
                if (details != null && details.Any())
                {
                    details.ForEach(t =>
                    {
                        t.ORG_ID = entity.ORG_ID;
                        if (t.Nav_DetailPost != null && t.Nav_DetailPost.Any())
                        {
                            var postItems = t.Nav_DetailPost.ToList();
                            postItems.ForEach(x =>
                            {
                                x.JOBTASK_IDENTIFY_DETAIL_ID = t.ID;
                                x.ORG_ID = t.ORG_ID;
                                // Clearing Nav_Post leaves only the POST_ID reference on the row
                                // that is saved.
                                x.Nav_Post = null;
                                postList.Add(x);
                            });
                        }
                        if (t.Nav_DetailRisk != null && t.Nav_DetailRisk.Any())
                        {
                            var riskItems = t.Nav_DetailRisk.ToList();
                            riskItems.ForEach(x =>
                            {
                                x.JOBTASK_IDENTIFY_DETAIL_ID = t.ID;
                                x.ORG_ID = t.ORG_ID;
                                riskList.Add(x);
                            });
                        }
                        t.Nav_DetailPost = null;
                        t.JOBTASK_IDENTIFY_ID = entity.ID;
                        t.Nav_DetailRisk = null;
                        t.Nav_OperationStep = null;
                    });

                }

                // Files are bound to the header by JOBTASK_IDENTIFY_ID and take its ORG_ID.
                if (files != null && files.Any())
                {
                    files.ForEach(t =>
                    {
                        t.ORG_ID = entity.ORG_ID;
                        t.JOBTASK_IDENTIFY_ID = entity.ID;
                    });
                }

                // Session values are read once. loginUserId decides which identifier rows count as
                // already done and who is left out of notifications.
                var loginUserId = AppContext.CurrentSession.UserID;
                var orgId = AppContext.CurrentSession.OrgId;

                List<T_FM_NOTIFICATION_TASK> notices = new List<T_FM_NOTIFICATION_TASK>();
                T_FM_NOTIFICATION_TASK task = null;

                // Everything that can notify or approve sits inside this check. An empty
                // identifier list skips it and reaches ThrowError("030018") in the else branch
                // instead of the commit.
                if (identityUsers != null && identityUsers.Any())
                {
                    identityUsers.ForEach(t =>
                    {
                        t.ORG_ID = entity.ORG_ID;
                        t.JOBTASK_IDENTIFY_ID = entity.ID;
                        // The saving user has filled in the form, so their own identifier row is
                        // marked completed. Every other row keeps the status it was posted with.
                        if (t.USER_ID == loginUserId)
                            t.DEAL_STATUS = FOUserShiftStatusEnum.已完成;

                        t.Nav_User = null;
                    });

                    // Ensures there is a first identifier: when no row is flagged IS_FIRST, the
                    // first row in posted order is flagged. Example: rows [caller, A] with no flag
                    // make the caller first.
                    if (identityUsers.FirstOrDefault(t => t.IS_FIRST) == null)
                        identityUsers.Where(i => i == identityUsers.First()).ForEach(i => i.IS_FIRST = true);

                    // Enabled users for the identifier IDs are loaded once. They supply display
                    // names, and the caller's record supplies the department type used for
                    // approval.
                    var userIdTemp = identityUsers.Select(t => t.USER_ID).Distinct().ToList();
                    var userTemps = GetEntities<T_FM_USER>(t => t.ENABLE_STATUS == (int)FMEnableStatus.Enable && userIdTemp.Contains(t.ID), new BaseFilter(orgId), "Nav_Department");
                    var loginUser = userTemps.FirstOrDefault(t => t.ID == loginUserId);

                    // The deadline for FinishTask-type tasks is computed from now for the form's
                    // org and is shared by every notice created below.
                    var endDateTime = NotificationTaskService.GetTaskEndTime(FMTASKTYPE.FinishTask, entity.ORG_ID.Value, DateTime.Now);

                    // SaveAndNotify marks the form published and then picks recipients in this
                    // order: the IS_FIRST identifier if it is not the caller, else every other
                    // identifier, else nobody, in which case the form goes to approval.
                    if (entity.PUBLISH != null && entity.PUBLISH.Equals("SaveAndNotify"))
                    {
                        entity.IS_PUBLISH = FOPreMeetingStatusEnum.已发布;

                            var add = new List<Guid>();

                            // Continuing the example above, the caller is first, so userTemp is
                            // null and the else branch notifies A. If A were flagged first, only A
                            // would be notified, with form code HM105, and the status would stay
                            // 已发布.
                            var userTemp = identityUsers.FirstOrDefault(t => t.IS_FIRST && t.USER_ID != loginUserId);

                            if (userTemp != null)
                            {
                                add.Add(userTemp.USER_ID.Value);

                                var usernames = new List<string>();
                                // A user not found among the enabled users gives a null name in
                                // the notice list.
                                var user = userTemps.FirstOrDefault(t => t.ID == userTemp.USER_ID);
                                usernames.Add(user?.NAME);
                                notices = NotificationTaskService.InsertUserNoticeTaskModels("作业任务识别表", entity.ID, entity.ORG_ID, add, usernames, DateTime.Now, endDateTime, 0, "HM105");

                            }
                            else
                            {
                                // Collects all other identifiers that have a user, in posted
                                // order. Duplicates are not removed here, unlike in the
                                // SaveAndNotifyAnother branch.
                                add = (from t in identityUsers where t.USER_ID != null && t.USER_ID != loginUserId select t.USER_ID.Value).ToList();
                                if (add.Any())
                                {
                                    // With others to notify, the form waits for them, and their
                                    // notices open HM104_SHOWPRINT.
                                    entity.IS_PUBLISH = FOPreMeetingStatusEnum.WaitProcess;
                                    //发送通知
                                    var usernames = new List<string>();
                                    foreach (var item in add)
                                    {
                                        var user = userTemps.FirstOrDefault(t => t.ID == item);
                                        usernames.Add(user?.NAME);
                                    }

                                    notices = NotificationTaskService.InsertUserNoticeTaskModels("作业任务识别表", entity.ID, entity.ORG_ID, add, usernames, DateTime.Now, endDateTime, 0, "HM104_SHOWPRINT");
                                }
                                else
                                {
                                    // The caller is the only identifier, so there is nobody to
                                    // wait for. The form goes directly to approval with an
                                    // approval serial of CodeType 1.
                                    entity.IS_PUBLISH = FOPreMeetingStatusEnum.已审批;

                                    SystemCodeFilter SysFiter = new SystemCodeFilter();
                                    SysFiter.CodeType = 1;
                                    SysFiter.Count = 1;
                                    SysFiter.OrgId = entity.ORG_ID;
                                    var SerialNoString = CodeRuleService.NewGenSerial(SysFiter);
                                    //取第一个编码
                                    string[] SerialArrays = SerialNoString.Split(',');

                                    // The approval level is the caller's department type as named
                                    // in FMDepartmentType. A value with no name falls back to 部门.
                                    String departmentType = Enum.GetName(typeof(FMDepartmentType), loginUser?.Nav_Department?.DEPARTMENT_TYPE);

                                    if (String.IsNullOrEmpty(departmentType))
                                    {
                                        departmentType = "部门";
                                    }

                                    // The lambda stages the same writes as the UnifiedCommit at
                                    // the end and is handed to InsertApprove. The method returns
                                    // right after, so the final commit does not stage these writes
                                    // a second time.
                                    MFlowPermitService.InsertApprove(SerialArrays[0], "HM104", departmentType, entity.ID, "HM104_SHOWPRINT", entity.TaskID, true,
                                        () =>
                                        {
                                            if (entity != null)
                                                UpdateEntityNoCommit(entity);

                                            if (details != null && details.Any())
                                                BantchSaveEntityNoCommit(details);
                                            if (postList != null && postList.Any())
                                                BantchSaveEntityNoCommit(postList);
                                            if (riskList != null && riskList.Any())
                                                BantchSaveEntityNoCommit(riskList);
                                            if (identityUsers != null && identityUsers.Any())
                                                BantchSaveEntityNoCommit(identityUsers);
                                            if (files != null && files.Any())
                                                BantchSaveEntityNoCommit(files);
                                            if (notices != null && notices.Any())
                                                BantchSaveEntityNoCommit(notices);
                                            if (task != null)
                                                UpdateEntityNoCommit(task);
                                        },
                                        null, null, null, null, null, "HM104_SHOWPRINT", null, "", FMTASKTYPE.FinishTask
                                    );

                                    return true;
                                }

                            }

                            // Reached only on the notify paths, since the approval path returned
                            // above. The task the form was opened from becomes a finish model
                            // tagged HM104_SHOWPRINT and is committed with the rest.
                            if (entity.TaskID != Guid.Empty)
                            {
                                task = NotificationTaskService.GetTaskFinishModel(entity.TaskID, "");
                                task.SOURCE_FORMCODE = "HM104_SHOWPRINT";
                            }

                    }

                    // SaveAndNotifyAnother notifies every distinct identifier other than the
                    // caller, or approves directly when the caller is the only one. Unlike
                    // SaveAndNotify, it ignores IS_FIRST.
                    if (entity.PUBLISH != null && entity.PUBLISH.Equals("SaveAndNotifyAnother"))
                    {
                        var userIds = (from t in identityUsers where t.USER_ID != loginUserId select t.USER_ID.Value).Distinct().ToList();
                        identityUsers.Where(i => i.USER_ID == loginUserId).ForEach(i => i.DEAL_STATUS = FOUserShiftStatusEnum.已完成);

                        if (userIds != null && userIds.Any())
                        {
                            entity.IS_PUBLISH = FOPreMeetingStatusEnum.WaitProcess;

                            var usernames = new List<string>();
                            // User names are looked up again here within the form's org, and a
                            // missing or disabled user gives a null name.
                            var users = GetEntities<T_FM_USER>(t => t.ENABLE_STATUS == (int)FMEnableStatus.Enable && userIds.Contains(t.ID), new BaseFilter(entity.ORG_ID));
                            foreach (var item in userIds)
                            {
                                var user = users.FirstOrDefault(t => t.ID == item);
                                usernames.Add(user?.NAME);
                            }
                            notices = NotificationTaskService.InsertUserNoticeTaskModels("作业任务识别表", entity.ID, entity.ORG_ID, userIds, usernames, DateTime.Now, endDateTime, 0, "HM104_SHOWPRINT");

                            // The finish task is prepared only when someone was notified. The
                            // approval path below passes entity.TaskID to InsertApprove instead.
                            if (entity.TaskID != Guid.Empty)
                            {
                                task = NotificationTaskService.GetTaskFinishModel(entity.TaskID, "");
                                task.SOURCE_FORMCODE = "HM104_SHOWPRINT";
                            }
                        }
                        else
                        {
                            // Follows the same direct-approval sequence as in SaveAndNotify: an
                            // approval serial, the department-type level with the 部门 fallback, and
                            // writes staged in the callback.
                            entity.IS_PUBLISH = FOPreMeetingStatusEnum.已审批;
                            SystemCodeFilter SysFiter = new SystemCodeFilter();
                            SysFiter.CodeType = 1;
                            SysFiter.Count = 1;
                            SysFiter.OrgId = entity.ORG_ID;
                            var SerialNoString = CodeRuleService.NewGenSerial(SysFiter);
                            //取第一个编码
                            string[] SerialArrays = SerialNoString.Split(',');

                            String departmentType = Enum.GetName(typeof(FMDepartmentType), loginUser?.Nav_Department?.DEPARTMENT_TYPE);

                            if (String.IsNullOrEmpty(departmentType))
                            {
                                departmentType = "部门";
                            }

                            MFlowPermitService.InsertApprove(SerialArrays[0], "HM104", departmentType, entity.ID, "HM104_SHOWPRINT", entity.TaskID, true,
                                () =>
                                {
                                    if (entity != null)
                                        UpdateEntityNoCommit(entity);

                                    if (details != null && details.Any())
                                        BantchSaveEntityNoCommit(details);
                                    if (postList != null && postList.Any())
                                        BantchSaveEntityNoCommit(postList);
                                    if (riskList != null && riskList.Any())
                                        BantchSaveEntityNoCommit(riskList);
                                    if (identityUsers != null && identityUsers.Any())
                                        BantchSaveEntityNoCommit(identityUsers);
                                    if (files != null && files.Any())
                                        BantchSaveEntityNoCommit(files);
                                    if (notices != null && notices.Any())
                                        BantchSaveEntityNoCommit(notices);
                                    if (task != null)
                                        UpdateEntityNoCommit(task);
                                },
                                null, null, null, null, null, "HM104_SHOWPRINT", null, "", FMTASKTYPE.FinishTask
                            );

                            return true;
                        }
                    }

                }
                else
                    ThrowError("030018");

                // A single commit covers every path that did not go to approval: drafts, the
                // SaveAndNotify notify paths, and SaveAndNotifyAnother with recipients. Each
                // collection is saved only when it is non-empty.
                UnifiedCommit(() =>
                {
                    if (entity != null)
                        UpdateEntityNoCommit(entity);

                    if (details != null && details.Any())
                        BantchSaveEntityNoCommit(details);
                    if (postList != null && postList.Any())
                        BantchSaveEntityNoCommit(postList);
                    if (riskList != null && riskList.Any())
                        BantchSaveEntityNoCommit(riskList);
                    if (identityUsers != null && identityUsers.Any())
                        BantchSaveEntityNoCommit(identityUsers);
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
        /// 作业任务识别保存
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("IdentityUpdate")]
        public JsonActionResult<bool> IdentityUpdate([FromBody] T_HM_JOBTASK_IDENTIFY entity)
        {
            // Records that the caller has finished their identification of a stored form, and
            // sends the form to approval once no other identifier is still pending. The posted
            // entity only supplies ID and TaskID; the stored form and the caller's identifier row
            // are what get changed.
            return SafeExecute(() =>
            {
                var identity = GetEntity<T_HM_JOBTASK_IDENTIFY>(entity.ID, "Nav_IdentifyUser");
                var userId = AppContext.CurrentSession.UserID;
                // Loads the caller's own identifier row on this form. Its status is set to
                // completed in memory and saved by whichever commit runs below.
                var user = GetEntity<T_HM_JOBTASK_IDENTIFY_USER>(t => t.JOBTASK_IDENTIFY_ID == identity.ID && t.USER_ID == userId, new BaseFilter(identity.ORG_ID));
                user.DEAL_STATUS = FOUserShiftStatusEnum.已完成;

                identity.COMPLETE_DATE = null;

                T_FM_NOTIFICATION_TASK task = null;

                // Counts rows still at DEAL_STATUS 0 in the store. The caller's change above is
                // not saved yet, so their row is still counted. Example: the caller plus one other
                // pending identifier gives 2 and the form waits; the caller alone gives 1 and the
                // form is approved.
                var identityUsers = GetCount<T_HM_JOBTASK_IDENTIFY_USER>(t => t.JOBTASK_IDENTIFY_ID == identity.ID && (int)t.DEAL_STATUS == 0, new BaseFilter(identity.ORG_ID));

                if (identityUsers == 0 || identityUsers == 1)
                {
                    identity.IS_PUBLISH = FOPreMeetingStatusEnum.已审批;

                    SystemCodeFilter SysFiter = new SystemCodeFilter();
                    SysFiter.CodeType = 1;
                    SysFiter.Count = 1;
                    SysFiter.OrgId = identity.ORG_ID;
                    var SerialNoString = CodeRuleService.NewGenSerial(SysFiter);
                    //取第一个编码
                    string[] SerialArrays = SerialNoString.Split(',');

                    // The approval level comes from the form creator's department type. It
                    // defaults to 2 when the creator or their department is not found.
                    var loginUser = GetEntity<T_FM_USER>(t => t.ID == identity.CREATER_ID && t.ENABLE_STATUS == (int)FMEnableStatus.Enable, "Nav_Department");
                    var type = 2;
                    if (loginUser != null && loginUser.Nav_Department != null)
                    {
                        type = loginUser.Nav_Department.DEPARTMENT_TYPE;
                    }

                    // Unlike FullUpdate, there is no 部门 fallback here; the level is whatever name
                    // FMDepartmentType has for the type.
                    string t_level = Enum.GetName(typeof(FMDepartmentType), type);

                    // The form and the caller's row are staged inside the approval callback. task
                    // is still null on this path, and entity.TaskID is passed to InsertApprove
                    // directly.
                    MFlowPermitService.InsertApprove(SerialArrays[0], "HM104", t_level, entity.ID, "HM104_SHOWPRINT", entity.TaskID, true,
                        () =>
                        {
                            if (identity != null) UpdateEntityNoCommit(identity);
                            if (user != null) UpdateEntityNoCommit(user);
                            if (task != null) UpdateEntityNoCommit(task);
                        },
                        null, null, null, null, null, "HM104_SHOWPRINT", null, "", FMTASKTYPE.FinishTask);

                    return true;

                }
                else
                {

                    // Other identifiers are still pending, so only the caller's task is finished
                    // and the form keeps its current status.
                    if (entity.TaskID != Guid.Empty)
                    {
                        task = NotificationTaskService.GetTaskFinishModel(entity.TaskID, "");
                        task.SOURCE_FORMCODE = "HM104_SHOWPRINT";
                    }

                    UnifiedCommit(() =>
                    {
                        if (identity != null) UpdateEntityNoCommit(identity);
                        if (user != null) UpdateEntityNoCommit(user);
                        if (task != null) UpdateEntityNoCommit(task);
                    });

                    return true;
                }
            });
        }

        /// <summary>
        /// 反写生产计划
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("BackUpdate")]
        public JsonActionResult<bool> BackUpdate(String id)
        {
            // Delegates the approval callback to ApproveCallBackService, passing this route's own
            // path and the received ID. The result is whatever that service returns.
            return SafeExecute(() =>
            {
                return ApproveCallBackService.CallBack("HM/HMJobtaskIdentify/BackUpdate",id);
            });
        }

        /// <summary>
        /// Finds the responsible user for a user. This is the USER_ID of the user's department when
        /// it has DEPARTMENT_TYPE 0; otherwise it is the USER_ID of the nearest ancestor department
        /// of type 0, found by GetDepartmentId.
        /// </summary>
        private Guid? GetChargeUserId(Guid? id)
        {
            // userId starts as the given id but is overwritten in both branches.
            Guid? userId = id;
            var user = GetEntity<T_FM_USER>(t => t.ID == id && t.ENABLE_STATUS == (int)FMEnableStatus.Enable, false, "Nav_Department");

            if (user.Nav_Department.DEPARTMENT_TYPE == 0)
            {
                userId = user.Nav_Department.USER_ID;
            }
            else {
                userId = GetDepartmentId(user.DEPARTMENT_ID);
            }
            return userId;
        }

        /// <summary>
        /// 安环发布至识别
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("PublishToIdentify")]
        public JsonActionResult<bool> PublishToIdentify(Guid id)
        {
            // Handles a stored form that has identifiers in one of two ways. When the caller is
            // the responsible user of the form's creator, the form goes straight to approval;
            // otherwise it moves to WaitProcess and every identifier gets a 24-hour notice. A form
            // without identifiers is saved back unchanged with no notices.
            return SafeExecute(() =>
            {
                var entity = GetEntity<T_HM_JOBTASK_IDENTIFY>(t => t.ID == id, false, "Nav_IdentifyUser");
                List<T_FM_NOTIFICATION_TASK> notices = new List<T_FM_NOTIFICATION_TASK>();

                if (entity.Nav_IdentifyUser != null && entity.Nav_IdentifyUser.Any())
                {
                    // Example: a creator in a type 2 department whose parent is type 1 and whose
                    // grandparent is type 0 gets the grandparent's USER_ID. Only that user
                    // publishes straight to approval.
                    Guid? userId = GetChargeUserId(entity.CREATER_ID);
                    Guid? loginUserId = AppContext.CurrentSession.UserID;

                    if (userId == loginUserId)
                    {
                        entity.IS_PUBLISH = FOPreMeetingStatusEnum.已审批;

                        SystemCodeFilter SysFiter = new SystemCodeFilter();
                        SysFiter.CodeType = 1;
                        SysFiter.Count = 1;
                        SysFiter.OrgId = entity.ORG_ID;
                        var SerialNoString = CodeRuleService.NewGenSerial(SysFiter);
                        //取第一个编码
                        string[] SerialArrays = SerialNoString.Split(',');

                        // The approval level is fixed at 部门 and no task ID is passed. notices is
                        // still empty on this path, so the callback stages only the form.
                        MFlowPermitService.InsertApprove(SerialArrays[0], "HM104", "部门", entity.ID, "HM104_SHOWPRINT", null, true,
                            () =>
                            {
                                if (entity != null)
                                    UpdateEntityNoCommit(entity);
                                if (notices.Any())
                                    BantchAddEntityNoCommit(notices);
                            }
                        );

                        return true;
                    }
                    else
                    {

                        entity.IS_PUBLISH = FOPreMeetingStatusEnum.WaitProcess;

                        // Every distinct identifier is notified, including the caller if they are
                        // one. The title embeds the form CODE, and the deadline is a fixed 24
                        // hours rather than a value from GetTaskEndTime.
                        var userIds = (from t in entity.Nav_IdentifyUser where t.USER_ID != null select t.USER_ID.Value).Distinct().ToList();
                        var usernames = new List<string>();
                        var users = GetEntities<T_FM_USER>(t => t.ENABLE_STATUS == (int)FMEnableStatus.Enable && userIds.Contains(t.ID), new BaseFilter(entity.ORG_ID));
                        foreach (var item in userIds)
                        {
                            var user = users.FirstOrDefault(t => t.ID == item);
                            usernames.Add(user?.NAME);
                        }
                        notices = NotificationTaskService.InsertUserNoticeTaskModels("表单【" + entity.CODE + "】作业风险识别待确认", entity.ID, entity.ORG_ID, userIds, usernames, DateTime.Now, DateTime.Now.AddHours(24), 0, "HM104_SHOWPRINT");

                    }

                }

                // Commits the WaitProcess status and the new notices, which are added rather than
                // updated. For a form without identifiers, it saves the entity as loaded.
                UnifiedCommit(() =>
                {
                    if (entity != null)
                        UpdateEntityNoCommit(entity);
                    if (notices.Any())
                        BantchAddEntityNoCommit(notices);
                });


                return true;
            });
        }

        /// <summary>
        /// 删除作业任务识别表
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("FullDelete")]
        public JsonActionResult<bool> FullDelete(String id)
        {
            // Deletes a form with all its children in one commit. Identifier rows, files, detail
            // posts, detail risks and details are deleted first, and the header last.
            return SafeExecute(() =>
            {
                // The form is matched by comparing its ID as a string with id. The navigations
                // loaded here are exactly the child collections gathered below.
                var entity = GetEntity<T_HM_JOBTASK_IDENTIFY>(t => t.ID.ToString() == id, false, "Nav_IdentifyUser", "Nav_Details", "Nav_Details.Nav_DetailPost", "Nav_Files", "Nav_Details.Nav_DetailRisk");

                List<Guid> userIds = new List<Guid>();
                List<Guid> fileIds = new List<Guid>();
                List<Guid> postIds = new List<Guid>();
                List<Guid> riskIds = new List<Guid>();
                List<Guid> detailIds = new List<Guid>();

                if (entity.Nav_IdentifyUser != null && entity.Nav_IdentifyUser.Any())
                {
                    List<Guid> identityIds = (from t in entity.Nav_IdentifyUser select t.ID).ToList();
                    userIds.AddRange(identityIds);
                }

                if (entity.Nav_Files != null && entity.Nav_Files.Any())
                {
                    List<Guid> fileItems = (from t in entity.Nav_Files select t.ID).ToList();
                    fileIds.AddRange(fileItems);
                }

                // Posts and risks are reachable only through the details, so they are gathered
                // while walking each detail.
                if (entity.Nav_Details != null && entity.Nav_Details.Any())
                {
                    List<Guid> t_detailIds = (from t in entity.Nav_Details select t.ID).ToList();
                    detailIds.AddRange(t_detailIds);

                    entity.Nav_Details.ForEach(t =>
                    {
                        if (t.Nav_DetailPost != null && t.Nav_DetailPost.Any())
                        {
                            List<Guid> postItems = (from x in t.Nav_DetailPost select x.ID).ToList();
                            postIds.AddRange(postItems);
                        }

                        if (t.Nav_DetailRisk != null && t.Nav_DetailRisk.Any())
                        {
                            List<Guid> riskItems = (from x in t.Nav_DetailRisk select x.ID).ToList();
                            riskIds.AddRange(riskItems);
                        }

                    });

                }

                UnifiedCommit(() =>
                {
                    if (userIds.Any()) BantchDeleteEntityNoCommit<T_HM_JOBTASK_IDENTIFY_USER>(userIds);
                    if (fileIds.Any()) BantchDeleteEntityNoCommit<T_HM_JOBTASK_IDENTIFY_FILE>(fileIds);
                    if (postIds.Any()) BantchDeleteEntityNoCommit<T_HM_JOBTASK_IDENTIFY_DETAIL_POST>(postIds);
                    if (riskIds.Any()) BantchDeleteEntityNoCommit<T_HM_JOBTASK_IDENTIFY_DETAIL_RISK>(riskIds);
                    if (detailIds.Any()) BantchDeleteEntityNoCommit<T_HM_JOBTASK_IDENTIFY_DETAIL>(detailIds);
                    if (entity != null) DeleteEntityNoCommit(entity);
                });

                return true;
            });
        }

        /// <summary>
        /// 获取工作任务编辑
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetEdit")]
        public JsonActionResult<T_HM_JOBTASK_IDENTIFY> GetEdit([FromBody] KeywordFilter filter)
        {
            // Loads one form for the edit view and prepares its display fields. The load includes
            // the creator, the identifiers with their signature files, the attachments, and the
            // details with area, step and posts.
            return SafeExecute(() =>
            {
                // The ID comes from the rule with Field "ID" in the filter group, and an empty
                // value raises 030017.
                var id = filter.FilterGroup.Rules.FirstOrDefault(t => t.Field == "ID").Value.ToString();
                if (string.IsNullOrEmpty(id)) ThrowError("030017");
                var entity = GetEntity<T_HM_JOBTASK_IDENTIFY>(id, "Nav_CreateUser", "Nav_CreateUser.Nav_Department", 
                    "Nav_IdentifyUser", "Nav_IdentifyUser.Nav_User", "Nav_IdentifyUser.Nav_User.Nav_UserSignFiles", "Nav_IdentifyUser.Nav_User.Nav_UserSignFiles.Nav_ImgFile.Nav_File", 
                    "Nav_Files", "Nav_Files.Nav_ImgFile", "Nav_Files.Nav_ImgFile.Nav_File",
                    "Nav_Details", "Nav_Details.Nav_Area", "Nav_Details.Nav_OperationStep", "Nav_Details.Nav_DetailPost", "Nav_Details.Nav_DetailPost.Nav_Post"
                    );

                // All display preparation, including the identifier ordering and the rejection
                // text, happens only when the form has details.
                if (entity != null && entity.Nav_Details != null && entity.Nav_Details.Any())
                {
                    entity.Nav_Details.ForEach(t => {
                        if (t.Nav_DetailPost != null && t.Nav_DetailPost.Any())
                        {
                            // DetailPost is joined from the posts in stored order, and the post
                            // list is then sorted by name.
                            var posts = t.Nav_DetailPost.Select(x => x.Nav_Post.NAME).ToList();
                            t.DetailPost = String.Join(",", posts);
                            t.Nav_DetailPost = t.Nav_DetailPost.OrderBy(m => m.Nav_Post?.NAME).ToList();
                        }
                        t.OperationStepName = t.Nav_OperationStep?.NAME;
                    });
                    entity.Nav_Details = entity.Nav_Details.OrderBy(t => t.OperationStepName).ToList();

                    var user = entity.Nav_IdentifyUser;
                    // Identifiers are ordered by MODIFY_TIME, with ties broken by higher
                    // DEAL_STATUS first.
                    entity.Nav_IdentifyUser = user?.OrderBy(t => t.MODIFY_TIME).ThenByDescending(m => m.DEAL_STATUS).ToList();


                    // For a rejected form, CONTEXT carries the rejection text from the approval
                    // service.
                    if (entity.IS_PUBLISH == FOPreMeetingStatusEnum.已驳回)
                    {
                        entity.CONTEXT = ApproveCallBackService.RejectContent(entity.ID);
                    }
                }

                return entity;
            });
        }

        /// <summary>
        /// Walks up PARENT_ID from the given department until it reaches one with DEPARTMENT_TYPE
        /// 0, and returns that department's USER_ID. A department of type 0 returns its own USER_ID
        /// immediately. Each step is one query, so the cost grows with the depth of the tree.
        /// </summary>
        private Guid? GetDepartmentId(Guid? departmentId)
        {
            Guid? departId = null;
            var depart = GetEntity<T_FM_DEPARTMENT>(t => t.ID == departmentId);
            if (depart.DEPARTMENT_TYPE != 0)
            {
                departId = GetDepartmentId(depart.PARENT_ID);
            }
            else {
                departId = depart.USER_ID;
            }
            return departId;
        }

        /// <summary>
        /// 获取工作任务分页
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("FullOrderPaged")]
        public PagedActionResult<T_HM_JOBTASK_IDENTIFY> FullOrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Lists forms page by page. The admin account and members of the department of the
            // user holding the 安环部负责人 approve role see every form. Everyone else sees the forms of
            // their own department list, with PUBLISH set to "true" on their own drafts.
            PagedActionResult<T_HM_JOBTASK_IDENTIFY> result = new PagedActionResult<T_HM_JOBTASK_IDENTIFY>();

            var loginDepartment = AppContext.CurrentSession.DepartmentID;
            var loginUserId = AppContext.CurrentSession.UserID;
            var userCode = AppContext.CurrentSession.UserCode;

            // The base data rules are switched off because the department checks below decide
            // visibility.
            pageFilter.IgnoreDataRule = true;
            //用户是安环部
            var securityDepartment = GetEntity<T_FM_USER>(t => t.Nav_ApproveRole != null && t.Nav_ApproveRole.NAME == "安环部负责人" && t.ENABLE_STATUS == (int)FMEnableStatus.Enable)?.DEPARTMENT_ID;

            // securityDepartment is the DEPARTMENT_ID of the first enabled user whose approve role
            // is named 安环部负责人. When no such user exists, it is null.
            if (userCode == "admin" || loginDepartment == securityDepartment)
            {
                result = GetOrderPageEntities<T_HM_JOBTASK_IDENTIFY>(null, pageFilter);
            }
            else {
                List<Guid> departmentId = new List<Guid>() { loginDepartment.Value };
                List<Guid> departmentIds = new List<Guid>() { loginDepartment.Value };
                // The department list starts with the caller's department and is passed by ref so
                // GetDepartmentIds can extend it.
                DepartmentService.GetDepartmentIds(pageFilter.OrgId.Value, departmentId, ref departmentIds);

                if (departmentIds != null && departmentIds.Any())
                {
                    result = GetOrderPageEntities<T_HM_JOBTASK_IDENTIFY>(t => t.DEPARTMENT_ID != null && departmentIds.Contains(t.DEPARTMENT_ID.Value), pageFilter);

                    if (result.TotalCount > 0)
                    {
                        result.Data.ForEach(t =>
                        {
                            // PUBLISH is reused as a per-row flag: it is set to "true" on forms
                            // the caller created that are still drafts.
                            if (t.Nav_CreateUser?.ID == loginUserId && t.IS_PUBLISH == FOPreMeetingStatusEnum.草稿)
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
        /// Collects a department list and all its descendants into departmentIds, level by level,
        /// within the session org. Each call appends the given IDs, then queries departments whose
        /// PARENT_ID is among them and recurses on those. Example: [A] with children B and C and
        /// grandchild D appends A, then B and C, then D, using three queries.
        /// </summary>
        private void GetDepartmentId(List<Guid> departmentId, ref List<Guid> departmentIds)
        {
            Guid? orgId = AppContext.CurrentSession.OrgId;
            departmentIds.AddRange(departmentId);
            var depart = GetEntities<T_FM_DEPARTMENT>(t => t.PARENT_ID != null && departmentId.Contains(t.PARENT_ID.Value), new BaseFilter(orgId));
            if (depart != null && depart.Any())
            {
                List<Guid> departIds = depart.Select(t => t.ID).ToList();
                GetDepartmentId(departIds, ref departmentIds);
            }
        }

        /// <summary>
        /// 驳回
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("RejectUpdate")]
        public JsonActionResult<bool> RejectUpdate([FromBody] T_PF_APPROVE model)
        {
            // Applies an approval rejection to the form. GetApproject fills the approval record,
            // its details, a finish task and the reject text through ref. The form then becomes
            // 已驳回, and one identifier or the creator gets a 24-hour notice that opens HM104.
            return SafeExecute(() =>
            {
                T_PF_APPROVE modelApp = null;
                List<T_PF_APPROVE_DETAIL> listAppDetail = null;
                T_FM_NOTIFICATION_TASK taskFinish = null;
                var rejectContext = string.Empty;
                var isOk = ApproveCallBackService.GetApproject(model, ref modelApp, ref listAppDetail, ref taskFinish, ref rejectContext);
                if (!isOk)
                    throw new Exception("驳回失败！");

                // Both the approval and its detail list are needed for the commit below, so
                // missing either aborts before the form is touched.
                if (modelApp == null || listAppDetail == null)
                    throw new Exception("获取驳回信息失败！");


                var entity = GetEntity<T_HM_JOBTASK_IDENTIFY>(model.DATA_ID, "Nav_IdentifyUser.Nav_User", "Nav_CreateUser");

                entity.IS_PUBLISH = FOPreMeetingStatusEnum.已驳回;

                T_FM_NOTIFICATION_TASK notice = new T_FM_NOTIFICATION_TASK();

                // The notice goes to the IS_FIRST identifier, else to the earliest-created
                // identifier, else to the creator when the form has no identifiers.
                if(entity.Nav_IdentifyUser.Any())
                {
                    var user = entity.Nav_IdentifyUser.FirstOrDefault(t => t.IS_FIRST);
                    if(user == null)
                        user = entity.Nav_IdentifyUser.OrderBy(t => t.CREATE_TIME).FirstOrDefault();

                    notice = NotificationTaskService.InsertUserNoticeTaskModel("作业任务识别表已被驳回", entity.ID, entity.ORG_ID, user.USER_ID.Value, user.Nav_User.NAME, DateTime.Now, DateTime.Now.AddHours(24), 0, "HM104");
                }
                else
                {
                    notice = NotificationTaskService.InsertUserNoticeTaskModel("作业任务识别表已被驳回", entity.ID, entity.ORG_ID, entity.CREATER_ID.Value, entity.Nav_CreateUser.NAME, DateTime.Now, DateTime.Now.AddHours(24), 0, "HM104");
                }

                // The form, the notice, the approval, its details and the finish task are written
                // in one commit. The notice is passed to UpdateEntityNoCommit like the others.
                UnifiedCommit(() =>
                {
                    if (entity != null)
                        UpdateEntityNoCommit(entity);
                    if (notice != null)
                        UpdateEntityNoCommit(notice);
                    if (modelApp != null)
                        UpdateEntityNoCommit(modelApp);//修改审批信息
                    if (listAppDetail != null && listAppDetail.Count > 0)
                        BantchUpdateEntityNoCommit(listAppDetail);
                    if (taskFinish != null)
                        UpdateEntityNoCommit(taskFinish);
                });

                return true;
            });
        }

        /// <summary>
        /// 归档
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("ArchiveUpdate")]
        public JsonActionResult<bool> ArchiveUpdate(String id)
        {
            // Sets the stored form's status to Archive and saves only the header.
            return SafeExecute(() =>
            {
                var entity = GetEntity<T_HM_JOBTASK_IDENTIFY>(id);
                entity.IS_PUBLISH = FOPreMeetingStatusEnum.Archive;
                UnifiedCommit(() =>
                {
                    if (entity != null)
                        UpdateEntityNoCommit(entity);
                });
                return true;
            });
        }

        /// <summary>
        /// 根据作业步骤标识获取作业岗位
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetRiskPost")]
        public JsonActionResult<T_HM_JOBTASK_IDENTIFY_DETAIL> GetRiskPost([FromBody] KeywordFilter filter)
        {
            // Prefills one detail row for the operation step given as Keyword. It takes the posts
            // of the first operation link found for the step, made distinct on POST_ID, and that
            // link's CYCLE_TYPE. An empty Keyword or a missing link returns an empty detail.
            return SafeExecute(() =>
            {
                T_HM_JOBTASK_IDENTIFY_DETAIL detail = new T_HM_JOBTASK_IDENTIFY_DETAIL();

                if (!String.IsNullOrEmpty(filter.Keyword))
                {
                    var StepId = Guid.Parse(filter.Keyword);
                    // Only one link is read even if the step has several, unlike FullGet, which
                    // makes a detail per link.
                    var link = GetEntity<T_HM_OPERATION_LINK>(t => t.OPERATION_STEP_ID == StepId, "Nav_LinkPost");

                    if (link != null)
                    {
                        if (link.Nav_LinkPost != null && link.Nav_LinkPost.Any())
                        {

                            List<T_HM_JOBTASK_IDENTIFY_DETAIL_POST> postList = new List<T_HM_JOBTASK_IDENTIFY_DETAIL_POST>();

                            foreach (var t in link.Nav_LinkPost)
                            {
                                var newPost = new T_HM_JOBTASK_IDENTIFY_DETAIL_POST();
                                newPost.POST_ID = t.POST_ID;
                                newPost.Nav_Post = t.Nav_Post;
                                postList.Add(newPost);
                            }

                            detail.Nav_DetailPost = postList.Distinct(t => t.POST_ID).ToList();
                        }

                        detail.CYCLE_TYPE = link.CYCLE_TYPE;
                    }

                }

                return detail;
            });
        }

        #region 通用接口

        /// <summary>
        /// 获取作业任务识别表数据集
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_JOBTASK_IDENTIFY>> Entities([FromBody] KeywordFilter filter)
        {
            // Passes no extra predicate, so the result depends only on the filter and the base
            // controller.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 获取作业任务识别表排序数据集
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_JOBTASK_IDENTIFY>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Same as Entities but through the ordered base helper, with no extra predicate.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 获取作业任务识别表分页
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_JOBTASK_IDENTIFY> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paging is left to the base helper, with no department filtering like that done in
            // FullOrderPaged.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 获取作业任务识别表排序分页
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_JOBTASK_IDENTIFY> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Ordered paging through the base helper, without the visibility rules of
            // FullOrderPaged.
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 删除/作业任务识别表 
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(String id)
        {
            // Delegates to the base real-delete helper with the header ID only. Unlike FullDelete,
            // no child collections are gathered here.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 修改作业任务识别表
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_HM_JOBTASK_IDENTIFY entity)
        {
            // Updates through the base helper, without the child splitting, code generation and
            // notifications done by FullUpdate.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量修改作业任务识别表
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_JOBTASK_IDENTIFY> entity)
        {
            // A null body passes null Data to the base helper.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除作业任务识别表
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(String ids)
        {
            // ids is handed to the base helper as received.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 获取作业任务识别表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_HM_JOBTASK_IDENTIFY> Get([FromBody] KeywordFilter filter)
        {
            // Reads a single entity through the base helper with no extra predicate and none of
            // the display preparation done by GetEdit.
            return WitEntity(null, filter);
        }

        #endregion
    }
}
