/*
 * Serves an ASP.NET Core API for outsourced crucial-license job tickets. It loads a ticket with
 * its person, safety-confirm, safety-measure and after-job-measure rows for editing. It validates
 * and saves a ticket with those child lists, optionally submitting it for approval. It applies
 * approval rejections and voids, and pages the ticket list by the caller's department. On submit,
 * FullUpdate hands its own save as a delegate to JobInsertApprove, which writes it in the same
 * UnifiedCommit as the new approval records. JobInsertApprove picks approvers through
 * GetApproveUser, which walks the department chain built by GetDepartmentId.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.FO;
using NORNEZA.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using BaseData = NORNEZA.BaseData.Domain.Entities;

using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using AppContext = NORNEZA.Infrastructure.Api.AppContext;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.FO.WebApi.Controllers
{
    /// <summary>
    /// GetEntity, GetEntities, SafeExecute, UnifiedCommit and the NoCommit writers are not declared
    /// in this class, so they are inherited from AuthorizeApiController.
    /// </summary>
    [Route("api/FO/FOCrucialLicenseJobOutsource")]
    public class CrucialLicenseJobOutsourceController : AuthorizeApiController<T_FO_CRUCIAL_LICENSE_JOB_OUTSOURCE>
    {
        /// <summary>
        /// Produces the ticket CODE and the approval serial in FullUpdate through NewGenSerial.
        /// </summary>
        private IPFCodeRuleService CodeRuleService { get; set; }
        /// <summary>
        /// Builds the approver notification tasks, the rejection notice and the finish-task update,
        /// and computes the approver task deadline.
        /// </summary>
        private IFMNotificationTaskService NotificationTaskService { get; set; }
        private IFMFlowPermitService MFlowPermitService { get; set; }

        /// <summary>
        /// Receives the void and reject callbacks; RejectUpdate reads the approval, its details and
        /// the finish task through it.
        /// </summary>
        private IPFApproveCallBackService ApproveCallBackService { get; set; }
        /// <summary>
        /// Used only by FullOrderPaged to extend the caller's department id list before filtering
        /// rows.
        /// </summary>
        private IFMDepartmentService DepartmentService { get; set; }

        public CrucialLicenseJobOutsourceController(IPFCodeRuleService codeRuleService,
            IFMNotificationTaskService notificationTaskService,
            IFMFlowPermitService mFlowPermitService,
            IPFApproveCallBackService approveCallBackService,
            IFMDepartmentService departmentService

            )
        {
            // Each injected service is kept for the controller instance; no other member writes
            // these properties.
            CodeRuleService = codeRuleService;
            NotificationTaskService = notificationTaskService;
            MFlowPermitService = mFlowPermitService;
            ApproveCallBackService = approveCallBackService;
            DepartmentService = departmentService;
        }

        /// <summary>
        /// 根据ID获取数据【编辑】
        /// </summary>
        /// <param name="filter">参数</param>
        [Route("GetEdit"), HttpPost]
        public JsonActionResult<T_FO_CRUCIAL_LICENSE_JOB_OUTSOURCE> GetEdit([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // Only the first rule whose Field is "ID" is read; an empty id raises error code
                // 060010 instead of querying.
                var id = filter.FilterGroup.Rules.FirstOrDefault(t => t.Field == "ID").Value.ToString();
                if (string.IsNullOrEmpty(id))
                    ThrowError("060010");

                // Only the listed navigations are included. The child lists are read by the
                // separate narrow queries below and attached by hand.
                var Entity = GetEntity<T_FO_CRUCIAL_LICENSE_JOB_OUTSOURCE>(id, "Nav_OperationStep", "Nav_ApplyUser", "Nav_MonitorUser", "Nav_Related");
                if (Entity != null)
                {
                    // A single filter, scoped to the request's OrgId, is reused; its SelectField
                    // is replaced before each query so each child query returns only the listed
                    // columns.
                    var newfilter = new BaseFilter(filter.OrgId);
                    newfilter.SelectField = new List<string> { "ID", "DEAL_STATUS", "CRUCIAL_LICENSE_JOB_ID", "JOB_DOCUMENT", "Nav_User.ID", "Nav_User.NAME", "Nav_User.CERTIFICATE_NUMBER", "Nav_User.CERTIFICATE_NAME", "Nav_User.Nav_Signs.Nav_ImgFile.Nav_File" };
                    var users = GetEntities<T_FO_CRUCIAL_LICENSE_OUTSOURCE_PERSON>(t => t.CRUCIAL_LICENSE_JOB_ID == Entity.ID, newfilter).ToList();
                    if (users != null && users.Any())
                    {
                        users.ForEach(t =>
                        {
                            // Overwrites each person's certificate code and name with the linked
                            // user's current values, so the editor sees the user record rather
                            // than what was stored on the row.
                            t.CERTIFICATE_CODE = t.Nav_User.CERTIFICATE_NUMBER;
                            t.CERTIFICATE_NAME = t.Nav_User.CERTIFICATE_NAME;
                        });
                        // Assigned only when persons exist; with none, the navigation stays as
                        // GetEntity loaded it.
                        Entity.Nav_CrucialLicensePerson = users;
                    }
                    //安全确认
                    newfilter.SelectField = new List<string> { "ID", "NUM", "CODE", "NAME" };
                    // Unlike persons, the three measure and confirm lists are always assigned, as
                    // an empty list when the ticket has none.
                    var safeConfirms = GetEntities<T_FO_CRUCIAL_LICENSE_OUTSOURCE_SAFE_CONFIRM>(t => t.CRUCIAL_LICENSE_JOB_ID == Entity.ID, newfilter).ToList();
                    Entity.Nav_SafeConfirms = safeConfirms;
                    //作业前提前标定确认 
                    newfilter.SelectField = new List<string> { "ID", "NUM", "CODE", "NAME" };
                    var safeMeasures = GetEntities<T_FO_CRUCIAL_LICENSE_OUTSOURCE_SAFE_MEASURE>(t => t.CRUCIAL_LICENSE_JOB_ID == Entity.ID, newfilter).ToList();
                    Entity.Nav_SafeMeasures = safeMeasures;

                    newfilter.SelectField = new List<string> { "ID", "NUM", "CODE", "NAME" };
                    var dealMeasures = GetEntities<T_FO_CRUCIAL_LICENSE_OUTSOURCE_DEAL_MEASURE>(t => t.CRUCIAL_LICENSE_JOB_ID == Entity.ID, newfilter).ToList();
                    Entity.Nav_DealMeasures = dealMeasures;

                    // The job scheme is loaded, with its files and their image files, only when
                    // the ticket references one.
                    if (Entity.JOB_SCHEME_ID != null)
                    {
                        var preOperationSch = GetEntity<T_FO_PRE_OPER_SCH>(t => t.ID == Entity.JOB_SCHEME_ID, "Nav_PreOperSchFile.Nav_ImgFile.Nav_File");
                        Entity.Nav_JobScheme = preOperationSch;
                    }
                    // Exposes the scheme's files directly on the ticket, and only when the scheme
                    // has at least one file.
                    if (Entity.Nav_JobScheme != null && Entity.Nav_JobScheme.Nav_PreOperSchFile.Any())
                        Entity.Nav_PreOperSchFile = Entity.Nav_JobScheme.Nav_PreOperSchFile;
                }
                // Returns null when no ticket has the id; the child queries are then skipped.
                return Entity;
            });

        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="entity">参数</param>
        [Route("FullUpdate"), HttpPost]
        public JsonActionResult<bool> FullUpdate([FromBody] T_FO_CRUCIAL_LICENSE_JOB_OUTSOURCE entity)
        {
            return SafeExecute(() =>
            {
                // The four child lists are held in locals and cleared from the entity, so the
                // ticket and each list are written by separate calls in either commit below.
                var users = entity.Nav_CrucialLicensePerson;
                var safeConfirms = entity.Nav_SafeConfirms; //作业前安全确认
                var safeMeasures = entity.Nav_SafeMeasures;
                var dealMeasures = entity.Nav_DealMeasures;
                var userid = AppContext.CurrentSession.UserID;
                entity.Nav_CrucialLicensePerson = null;
                entity.Nav_SafeConfirms = null;
                entity.Nav_SafeMeasures = null;
                entity.Nav_DealMeasures = null;


                // IS_PUBLISH is reset to 0 on every save and raised only on the notify path.
                // Applicant and department always come from the session, not from the posted body.
                entity.IS_PUBLISH = 0;
                entity.APPLY_USER_ID = userid;
                entity.DEPARTMENT_ID = AppContext.CurrentSession.DepartmentID;

                // Rejects a null or empty monitor user id. All checks up to the persons check
                // throw before anything is written.
                if (entity.MONITOR_USER_ID == null || entity.MONITOR_USER_ID == Guid.Empty)
                {
                    throw new Exception("监护人必须填写！");
                }
                // Equal start and end times are rejected as well, so the end must be strictly
                // later.
                if (entity.JOB_DATE >= entity.JOB_END_DATE)
                    throw new Exception("作业结束时间必须大于作业开始时间");

                // Each child row is stamped with the ticket's ORG_ID and ID, so rows posted
                // without them still link to this ticket; an empty or missing list throws.
                if (safeConfirms != null && safeConfirms.Any())
                    safeConfirms.ForEach(x =>
                    {
                        x.ORG_ID = entity.ORG_ID;
                        x.CRUCIAL_LICENSE_JOB_ID = entity.ID;
                    });
                else
                    throw new Exception("作业前安全确认必须填写！");

                if (safeMeasures != null && safeMeasures.Any())
                    safeMeasures.ForEach(x =>
                    {
                        x.ORG_ID = entity.ORG_ID;
                        x.CRUCIAL_LICENSE_JOB_ID = entity.ID;
                    });
                else
                    throw new Exception("作业流程及安全措施必须填写！");

                if (dealMeasures != null && dealMeasures.Any())
                    dealMeasures.ForEach(x =>
                    {
                        x.ORG_ID = entity.ORG_ID;
                        x.CRUCIAL_LICENSE_JOB_ID = entity.ID;
                    });
                else
                    throw new Exception("作业后处理措施必须填写！");

                // A code is generated only for a ticket that has none, so re-saving keeps the
                // existing CODE.
                if (string.IsNullOrEmpty(entity.CODE))
                {
                    var rule = new SystemCodeFilter();
                    rule.CodeType = (int)NORNEZA.MS.Domain.Enums.SystemCodeType.CrucialLicenseJobNum;
                    rule.Count = 1;
                    rule.OrgId = entity.ORG_ID;
                    var rs = CodeRuleService.NewGenSerial(rule);

                    // NewGenSerial returns a comma-separated string; with Count = 1 only the first
                    // piece is used.
                    string[] arr = rs.Split(',');
                    entity.CODE = arr[0];
                }
                // At least one person is required; otherwise the else branch throws after the code
                // may already have been generated.
                if (users != null && users.Any())
                {
                    users.ForEach(t =>
                    {
                        t.ORG_ID = entity.ORG_ID;
                        t.CRUCIAL_LICENSE_JOB_ID = entity.ID;
                    });
                    #region 处理 发送人员确认
                    //发送人员确认 是修改到待确认状态
                    if (entity.PUBLISH != null && entity.PUBLISH.Equals("SaveAndNotify"))
                    {
                        //处理人员作业人员
                        users.ForEach(t =>
                        {
                            t.ORG_ID = entity.ORG_ID;
                            t.CRUCIAL_LICENSE_JOB_ID = entity.ID;
                            // On submit every person gets the same fixed DEAL_STATUS value.
                            t.DEAL_STATUS = FOUserShiftStatusEnum.已完成;
                            // A person passes if either the certificate code or name is set; only
                            // both empty throws, and nothing has been written yet.
                            if (string.IsNullOrEmpty(t.CERTIFICATE_CODE) && string.IsNullOrEmpty(t.CERTIFICATE_NAME))
                            {
                                throw new Exception("人员证件不能为空！");
                            }
                        });
                        // The Publish status is not written here; it reaches the database through
                        // approveactionUpdate inside JobInsertApprove's commit.
                        entity.IS_PUBLISH = (int)CrucialLicenseJobStatus.Publish;

                        #region 审批

                        // A second serial, of the JobCard code type, becomes the approval record's
                        // CODE.
                        var filter = new SystemCodeFilter();
                        filter.CodeType = (int)NORNEZA.MS.Domain.Enums.SystemCodeType.JobCard;
                        filter.Count = 1;
                        filter.OrgId = entity.ORG_ID;
                        var rs = CodeRuleService.NewGenSerial(filter);
                        string[] arr = rs.Split(',');
                        // Enum.GetName returns null for an AUDIT_LEVEL not defined in the enum.
                        // JobInsertApprove then skips the PARAM condition and accepts any enabled
                        // FO025 template.
                        var auditLevel = System.Enum.GetName(typeof(HMOperationTaskAuditEnum), entity.AUDIT_LEVEL);
                        var approveSerialCode = arr[0];
                        var approveFormCode = FlowPermitType.FO025.ToString();
                        var approveParam = auditLevel;
                        var approveDataId = entity.ID;
                        var approveCode = FlowPermitType.FO025_SHOWPRINT.ToString();//制票打印
                        var approveFinishNoticeId = entity.TaskID;//消息id
                        var isSendApproveMessage = true;
                        var approveapplyUserId = entity.APPLY_USER_ID;//申请人

                        // Only the applicant is passed, so GetApproveUser runs once per template
                        // node starting from the applicant's department.
                        var userIds = new List<Guid?>();
                        userIds.Add(entity.APPLY_USER_ID);

                        // The ticket and child writes are deferred into this delegate so they run
                        // inside the same UnifiedCommit as the approval, details and notices. If
                        // JobInsertApprove throws, they are never written.
                        Action approveactionUpdate = () =>
                        {
                            if (entity != null)
                                UpdateEntityNoCommit(entity);
                            if (users != null && users.Any())
                                BantchSaveEntityNoCommit(users);
                            if (safeConfirms != null && safeConfirms.Any())
                                BantchSaveEntityNoCommit(safeConfirms);
                            if (safeMeasures != null && safeMeasures.Any())
                                BantchSaveEntityNoCommit(safeMeasures);
                            if (dealMeasures != null && dealMeasures.Any())
                                BantchSaveEntityNoCommit(dealMeasures);

                        };
                        #region 更新通知记录
                        Guid? harzardApproveId = null;
                        #endregion
                        // Positional arguments include an empty NoticeCode and "FO025_SHOWPRINT"
                        // as the source form code used when loading the finish task.
                        JobInsertApprove(approveSerialCode, approveFormCode, approveParam, approveDataId, approveCode, approveFinishNoticeId, isSendApproveMessage, approveapplyUserId, approveactionUpdate, harzardApproveId, null, null, null, "", "FO025_SHOWPRINT", userIds);
                        #endregion

                        // Returns early so the plain UnifiedCommit below does not write the ticket
                        // a second time.
                        return true;
                    }
                    #endregion
                }
                else
                {
                    throw new Exception("作业人员不能为空");
                }

                // Plain save: the ticket and every non-empty child list are written together, with
                // IS_PUBLISH left at 0.
                UnifiedCommit(() =>
                {

                    if (entity != null)
                        UpdateEntityNoCommit(entity);
                    if (users != null && users.Any())
                        BantchSaveEntityNoCommit(users);
                    if (safeConfirms != null && safeConfirms.Any())
                        BantchSaveEntityNoCommit(safeConfirms);
                    if (safeMeasures != null && safeMeasures.Any())
                        BantchSaveEntityNoCommit(safeMeasures);
                    if (dealMeasures != null && dealMeasures.Any())
                        BantchSaveEntityNoCommit(dealMeasures);

                });

                return true;
            });

        }

        /// <summary>
        /// 重写消息新增
        /// </summary>
        public void JobInsertApprove(string serialCode, string fromCode, string param, Guid id, string approveCode, Guid? finishNoticeId, bool sendMessage, Guid? applyUserId, Action action, Guid? approveId = default,
         Guid? approveUserId = default, Dictionary<int, T_FM_USER> dicApproveUser = null,
         Dictionary<int, Guid> dicApproveDepartMentID = null, string NoticeCode = "", string taskSourceFormCode = "", List<Guid?> userIds = null
        )
        {
            // Builds one approval with one detail per resolved approver per template node, selects
            // the first pending node as current, creates tasks for its approvers and commits all
            // of it after running action. userIds must be non-null, since it is read in the user
            // query and the node loop.
            T_PF_APPROVE approve = null;//审批表
            var notices = new List<T_FM_NOTIFICATION_TASK>();//消息
            T_FM_NOTIFICATION_TASK finishNotice = null;//完成任务消息
            var appdetails = new List<T_PF_APPROVE_DETAIL>();
            // The form code is the literal "FO025", so fromCode only appears in the error message.
            // An empty param leaves the template unfiltered by PARAM.
            Expression<Func<T_PF_APPROVE_TEMP, bool>> filter = t => t.FORM_CODE == "FO025" && t.ENABLE_STATUS == (int)EnableStatusEnum.Enable;
            if (!string.IsNullOrEmpty(param))
            {
                filter = filter.And(t => t.PARAM == param);
            }
            // Template details are loaded with their approval role, because GetApproveUser reads
            // the role's NAME.
            var approveTemp = GetEntity(filter, "Nav_ApproveTempDetails", "Nav_ApproveTempDetails.Nav_ApproveRole");
            // With no template, or a template without details, the method throws below before the
            // commit, so the caller's action never runs.
            if (approveTemp != null && approveTemp.Nav_ApproveTempDetails != null && approveTemp.Nav_ApproveTempDetails.Any()) //模板存在，且有明细才往下走
            {
                approve = new T_PF_APPROVE();
                approve.APPROVE_TEMP_ID = approveTemp.ID;
                approve.ORG_ID = approveTemp.ORG_ID;
                approve.APPROVE_STATUS = (int)Approving.Waiting;
                approve.Nav_ApproveDetails = null;
                approve.DATA_ID = id;
                approve.NAME = approveTemp.NAME;
                approve.APPROVE_CODE = FlowPermitType.FO025_SHOWPRINT.ToString();
                approve.CODE = serialCode;
                approve.CALLBACK_INTERFACE = approveTemp.CALLBACK_INTERFACE;
                // Distinct role ids across all nodes, used to load every possible approver in one
                // query.
                var approveRoles = approveTemp.Nav_ApproveTempDetails.Where(t => t.APPROVE_ROLE_ID != null)
                    .Select(x => x.APPROVE_ROLE_ID.Value).Distinct().ToList();
                // Candidates are enabled users in the template's org who either hold a node role
                // or are in userIds. The caller's ids are included so GetApproveUser can find the
                // applicant's department.
                var users = GetEntities<T_FM_USER>(t => (t.APPROVE_ROLE_ID != null && approveRoles.Contains(t.APPROVE_ROLE_ID.Value) || userIds.Contains(t.ID)) && t.ENABLE_STATUS == (int)EnableStatusEnum.Enable, new BaseFilter(approveTemp.ORG_ID), "Nav_Department", "Nav_ApproveRole").ToList();//审批人员
                // For each node, one approver is resolved per id in userIds. Duplicates and nulls
                // are dropped, so a node with no resolvable approver gets no detail.
                approveTemp.Nav_ApproveTempDetails.ForEach(t =>
                {
                    List<Guid?> userList = new List<Guid?>();
                    userIds.ForEach(x =>
                    {
                        userList.Add(GetApproveUser(t, users, x.Value));
                    });
                    userList = userList.Distinct().ToList();
                    #region 生成审批明细
                    if (userList != null && userList.Any())
                    {
                        userList.ForEach(m =>
                        {
                            if (m != null)
                            {
                                #region 审核状态
                                var approves = new T_PF_APPROVE_DETAIL();
                                approves.APPROVE_ID = approve.ID;
                                approves.IS_CURRENT = false;
                                approves.ORG_ID = approveTemp.ORG_ID;
                                approves.NAME = t.NAME;
                                approves.NUM = t.NUM;
                                approves.APPROVE_ROLE_ID = t.APPROVE_ROLE_ID;
                                approves.IS_ALLOW_UPDATE = t.IS_ALLOW_UPDATE;
                                // A node's DEFAULT_APPROVE_USER_ID, when set, replaces the
                                // resolved user.
                                approves.APPROVE_USER_ID = t.DEFAULT_APPROVE_USER_ID == null ? m : t.DEFAULT_APPROVE_USER_ID;
                                // A detail assigned to the applicant is marked Done. Other details
                                // keep their constructed status, which the filters below compare
                                // with Approving.Waiting.
                                if (approves.APPROVE_USER_ID == applyUserId)//申请人存在审批人角色时，直接走审批处理
                                {
                                    approves.NODE_APPROVE_STATUS = (int)Approving.Done;
                                }
                                appdetails.Add(approves);
                                #endregion
                            }
                        });
                    }
                    #endregion
                });

                // When sendMessage is false, no detail is made current and no task is created.
                if (sendMessage)
                {
                    if (appdetails != null && appdetails.Any())
                    {
                        //审批人员
                        var userIds1 = new List<Guid>();
                        //当前人是否存在审批明细人员中
                        var curentApprove = appdetails.FirstOrDefault(i => i.APPROVE_USER_ID == applyUserId);//存在时获取对应val.Key 人员审批信息 
                        List<T_PF_APPROVE_DETAIL> clear;
                        if (curentApprove != null)
                        {
                            //如果当前存在审批人员的信息当前人审批后清楚所有审批人为审批明细信息
                            var clearAppDetails = appdetails.Where(i => i.NUM < curentApprove.NUM && i.NODE_APPROVE_STATUS == (int)Approving.Waiting).ToList();
                            if (clearAppDetails != null && clearAppDetails.Any())
                            {
                                foreach (var item in clearAppDetails)
                                {
                                    appdetails.Remove(item);
                                }
                            }
                        }
                        //最小val.Key信息
                        clear = appdetails.Where(i => i.NUM == appdetails.Min(x => x.NUM) && i.APPROVE_USER_ID != applyUserId && i.NODE_APPROVE_STATUS == (int)Approving.Waiting).ToList();
                        if (clear != null && clear.Any())
                        {
                            //设置其为当前审批
                            appdetails.Where(i => i.NUM == appdetails.Min(x => x.NUM) && i.APPROVE_USER_ID != applyUserId && i.NODE_APPROVE_STATUS == (int)Approving.Waiting).ForEach(i => i.IS_CURRENT = true);
                            userIds1 = appdetails.Where(i => i.NUM == appdetails.Min(x => x.NUM) && i.APPROVE_USER_ID != applyUserId).Select(t => t.APPROVE_USER_ID.Value).ToList();
                        }
                        else
                        {
                            //如果最小的审批节点是申请人，则改审批目前已通过
                            var appdetailsAll = appdetails;
                            // When the lowest node holds only the applicant, that detail is
                            // removed and the next lowest waiting node becomes current. In the
                            // example, NUM 2 goes and user B at NUM 3 is notified.
                            appdetails.Remove(appdetailsAll.FirstOrDefault(i => i.NUM == appdetailsAll.Min(x => x.NUM) && i.APPROVE_USER_ID == applyUserId));
                            appdetails.Where(i => i.NUM == appdetails.Min(x => x.NUM) && i.NODE_APPROVE_STATUS == (int)Approving.Waiting).ForEach(i => i.IS_CURRENT = true);
                            userIds1 = appdetails.Where(i => i.NUM == appdetails.Min(x => x.NUM) && i.NODE_APPROVE_STATUS == (int)Approving.Waiting).Select(t => t.APPROVE_USER_ID.Value).ToList();
                        }

                        if (userIds1 != null && userIds1.Any())//不为空情况下发消息
                        {
                            // Names come from the loaded candidates. An approver found only
                            // through a department record is absent from that list and gets a null
                            // name.
                            var userNames = new List<string>();
                            foreach (var u in userIds1)
                            {
                                var user = users.FirstOrDefault(t => t.ID == u);
                                userNames.Add(user?.NAME);
                            }
                            // The task deadline comes from the task type _252 rule for the
                            // approval's org, counted from now.
                            var enddate = NotificationTaskService.GetTaskEndTime(FMTASKTYPE._252, approve.ORG_ID.Value, DateTime.Now);
                            notices = NotificationTaskService.InsertUserNoticeTaskModels(approve.NAME + "审批", approve.ID, approve.ORG_ID, userIds1, userNames, DateTime.Now, enddate, 1, "PF119");
                        }
                    }
                    else
                    {
                        approve.APPROVE_STATUS = (int)Approving.Done;
                    }
                }
                #region 完成通知
                // The task whose id the caller passed is loaded in its finished form so it is
                // updated in the same commit.
                if (finishNoticeId != null && finishNoticeId != Guid.Parse("00000000-0000-0000-0000-000000000000"))
                {
                    finishNotice = NotificationTaskService.GetTaskFinishModel(finishNoticeId.Value,taskSourceFormCode);
                }

                #endregion
            }
            else
            {
                throw new Exception($"获取审批流信息失败【表单：{fromCode}{(string.IsNullOrEmpty(param) ? "" : $"参数：{param}" )}】，请设置对应审批流！");
            }
            #region 数据提交
            // The caller's action runs first inside the commit, followed by the approval, its
            // details, the finished task and the new tasks.
            UnifiedCommit(() =>
            {
                if (action != null)
                    action();
                if (approve != null)
                    AddEntityNoCommit(approve);
                if (appdetails != null && appdetails.Any())
                    BantchAddEntityNoCommit(appdetails);
                if (finishNotice != null)
                    UpdateEntityNoCommit(finishNotice);
                if (notices != null && notices.Any())
                    BantchAddEntityNoCommit(notices);
            });
            #endregion
        }


        private Guid? GetApproveUser(T_PF_APPROVE_TEMP_DETAIL approveTempDetail, List<T_FM_USER> users, Guid loginUserId)
        {
            // Returns at most one approver id for a template node, or null, starting from the user
            // loginUserId.
            Guid? guid = default(Guid?);
            // Headquarters nodes choose among all candidates holding the node's role. Other nodes
            // walk the starting user's department chain.
            if (approveTempDetail.DEPARTMENT_TYPE == (int)DEPARTMENTTYPE.Headquarters)//部门类型为总公司
            {
                var approveIds = users.Where(x => x.APPROVE_ROLE_ID == approveTempDetail.APPROVE_ROLE_ID)
                        .Select(t => t.ID).ToList();
                // With no role holder, only the role named by the literal gets a fallback. It
                // takes the USER_ID, else CHARGEUSER_ID, of an enabled DEPARTMENT_TYPE 0
                // department whose name contains either literal.
                if (approveIds.Count() == 0)
                {
                    if (approveTempDetail.Nav_ApproveRole.NAME == "安环部负责人")
                    {
                        //申请人部门  不存在角色人就直接走上级审批机制
                        var department = GetEntity<T_FM_DEPARTMENT>(t => (t.NAME.Contains("安全环保") || t.NAME.Contains("安环部")) && t.DEPARTMENT_TYPE == 0 && t.ENABLE_STATUS == (int)EnableStatusEnum.Enable);
                        if (department != null)
                        {
                            if (department.USER_ID != null)
                                guid = department.USER_ID.Value;
                            else if (department.CHARGEUSER_ID != null)
                                guid = department.CHARGEUSER_ID.Value;
                        }
                    }
                    return guid;
                }
                else if (approveIds.Count() == 1) //审批角色只有一人，那么获得该角色的人为审批人
                {
                    // A single holder of the role is the approver, wherever their department is.
                    guid = approveIds.FirstOrDefault();
                    return guid;

                }
                else//审批角色有多人，那么要获取申请人部门，判断审批角色属于同一部门下的那个人员为审批人
                {
                    //申请人信息
                    var applyUser = users.FirstOrDefault(t => t.ID == loginUserId);
                    // With several holders, the starting user must be among the candidates, since
                    // applyUser is dereferenced.
                    if (applyUser.DEPARTMENT_ID != null)
                    {
                        var departmentIds = new List<Guid>();
                        // Collects the user's department followed by every ancestor up to the
                        // root.
                        GetDepartmentId(applyUser.DEPARTMENT_ID.Value, ref departmentIds);
                        if (departmentIds.Any())
                        {
                            // Picks a non-headquarters department in that chain whose charge user
                            // holds the role. Example: holders X and Y, with Y in charge of the
                            // user's parent department, gives Y. No match leaves null.
                            var ChargeUser = GetEntity<T_FM_DEPARTMENT>(t => departmentIds.Contains(t.ID) && t.DEPARTMENT_TYPE != (int)DEPARTMENTTYPE.Headquarters && approveIds.Contains(t.CHARGEUSER_ID.Value));
                            if (ChargeUser != null)
                                guid = ChargeUser.CHARGEUSER_ID;
                        }
                    }
                }

            }
            else//不是安环部
            {
                // The starting user must be in the candidate list; their department is the first
                // level searched.
                var user = users.FirstOrDefault(t => t.ID == loginUserId);//审批人信息
                if (user.DEPARTMENT_ID != null)
                {

                    var departmentIds = new List<Guid>();
                    GetDepartmentId((Guid)user.DEPARTMENT_ID, ref departmentIds);

                    // Departments are visited from the user's own department upward, and the first
                    // match ends the loop.
                    if (departmentIds.Any())
                    {
                        // Roles are looked up by exact NAME, used as a fallback role for
                        // department-head and safety-officer nodes.
                        var charge = GetEntity<T_PF_APPROVAL_ROLE>(t => t.NAME == "安环部负责人");//获取安环部负责人
                        var chargeSafe = GetEntity<T_PF_APPROVAL_ROLE>(t => t.NAME == "安环部安全员"); //安环部安全员 
                        foreach (var item in departmentIds)//审批人部门为一级部门时直接获取安环部
                        {
                            // A user holding the node's own role in this department is chosen at
                            // once.
                            var ChargeUser = users.FirstOrDefault(x => x.APPROVE_ROLE_ID == approveTempDetail.APPROVE_ROLE_ID && x.DEPARTMENT_ID == item);
                            if (ChargeUser == null)
                            {
                                // Department-head nodes fall back to a holder of the charge role
                                // in the same department.
                                if (approveTempDetail.DEPARTMENT_TYPE == (int)DEPARTMENTTYPE.Department && approveTempDetail.Nav_ApproveRole != null && approveTempDetail.Nav_ApproveRole.NAME == "部门负责人")
                                {
                                    if (charge != null)
                                    {
                                        var chargeUser = users.FirstOrDefault(x => x.APPROVE_ROLE_ID == charge.ID && x.DEPARTMENT_ID == item);
                                        if (chargeUser == null)
                                        {
                                            var first = users.FirstOrDefault(x => x.APPROVE_ROLE_ID == approveTempDetail.APPROVE_ROLE_ID && x.DEPARTMENT_ID == item);
                                            if (first != null) //存在一级部门的负责人，则获得该负责人为最终审批人
                                            {
                                                guid = first.ID;
                                                break;
                                            }
                                            else
                                            {
                                                // When the applicant's own department is of
                                                // Department type, its USER_ID, else CHARGEUSER_ID,
                                                // is used. The loop stops here even if both are
                                                // null.
                                                if (user.Nav_Department != null && user.Nav_Department.DEPARTMENT_TYPE == (int)DEPARTMENTTYPE.Department)
                                                {
                                                    //申请人部门
                                                    var userdepartment = GetEntity<T_FM_DEPARTMENT>(user.DEPARTMENT_ID.Value);
                                                    if (userdepartment != null)
                                                    {
                                                        if (userdepartment.USER_ID != null)//先获取部门管理负责人
                                                            guid = userdepartment.USER_ID.Value;
                                                        else if (userdepartment.CHARGEUSER_ID != null)
                                                            guid = userdepartment.CHARGEUSER_ID.Value;
                                                        break;
                                                    }

                                                }
                                            }
                                        }
                                        else
                                        {
                                            guid = chargeUser?.ID;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        // Without the charge role record, the search moves to the
                                        // parent department.
                                        continue;
                                    }
                                }
                                else if (approveTempDetail.DEPARTMENT_TYPE == (int)DEPARTMENTTYPE.Department && approveTempDetail.Nav_ApproveRole != null && approveTempDetail.Nav_ApproveRole.NAME == "部门安全员")
                                {
                                    if (chargeSafe != null)
                                    {
                                        // Safety-officer nodes fall back to a holder of the
                                        // safety-officer role in this department.
                                        var chargeUser = users.FirstOrDefault(x => x.APPROVE_ROLE_ID == chargeSafe.ID && x.DEPARTMENT_ID == item);
                                        if (chargeUser == null)//如果不存在安全员 则取对应角色人
                                        {
                                            var first = users.FirstOrDefault(x => x.APPROVE_ROLE_ID == approveTempDetail.APPROVE_ROLE_ID && x.DEPARTMENT_ID == item);
                                            if (first != null)
                                            {
                                                guid = first.ID;
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            guid = chargeUser?.ID;
                                            break;
                                        }

                                    }
                                }
                                else
                                {
                                    // Any other node type moves up one level; reaching the root
                                    // without a match returns null.
                                    continue;
                                }
                            }
                            else
                            {
                                guid = ChargeUser?.ID;
                                break;
                            }
                        }
                    }
                }
            }



            return guid;
        }

        private void GetDepartmentId(Guid departmentId, ref List<Guid> departmentIds)
        {
            // The id is added before the parent lookup, giving child-first order. Example: team T
            // under department D under root R yields [T, D, R].
            departmentIds.Add(departmentId);
            var department = GetEntity<T_FM_DEPARTMENT>(t => t.ID == departmentId);
            // Each id must exist, and the PARENT_ID chain must end in null; each level costs one
            // query.
            if (department.PARENT_ID != null)
            {
                GetDepartmentId(department.PARENT_ID.Value, ref departmentIds);
            }
        }


        /// <summary>
        /// 作废
        /// </summary>
        [HttpGet, Route("BackUpdate")]
        public JsonActionResult<bool> BackUpdate(string id)
        {
            // Voids through the callback service with this endpoint's path and the raw id,
            // returning its result.
            return SafeExecute(() =>
            {
                return ApproveCallBackService.CallBack("FO/FOCrucialLicenseJobOutsource/BackUpdate", id);
            });
        }
        /// <summary>
        /// 新的作废接口
        /// </summary>
        [HttpPost, Route("BackUpdateNew")]
        public JsonActionResult<bool> BackUpdateNew([FromBody] T_PF_APPROVE entity)
        {
            return SafeExecute(() =>
            {
                // Passes the whole approval entity and true to the newer callback, returning its
                // result.
                return ApproveCallBackService.CallBackNew("FO/FOCrucialLicenseJobOutsource/BackUpdateNew", entity, true);
            });
        }

        /// <summary>
        /// 驳回
        /// </summary>
        /// <param name="model">参数</param> 
        [Route("RejectUpdate"), HttpPost]
        public JsonActionResult<bool> RejectUpdate([FromBody]T_PF_APPROVE model)
        {
            return SafeExecute(() =>
            {
                // GetApproject fills these through ref; false, or a null approval or detail list,
                // aborts before any write.
                T_PF_APPROVE modelApp = null;
                List<T_PF_APPROVE_DETAIL> listAppDetail = null;
                T_FM_NOTIFICATION_TASK taskFinish = null;
                string retMsg = string.Empty;
                if (!ApproveCallBackService.GetApproject(model, ref modelApp, ref listAppDetail, ref taskFinish, ref retMsg))
                    throw new Exception("驳回失败！");
                if (modelApp == null || listAppDetail == null)
                    throw new Exception("获取驳回信息失败！");

                // The ticket is located by the approval's DATA_ID. It must have an applicant,
                // since APPLY_USER_ID and the applicant's NAME are dereferenced.
                var entity = GetEntity<T_FO_CRUCIAL_LICENSE_JOB_OUTSOURCE>(model.DATA_ID, "Nav_ApplyUser", "Nav_CrucialLicensePerson.Nav_User");
                entity.IS_PUBLISH = (int)CrucialLicenseJobStatus.Reject;
                // The applicant gets a task due 24 hours from now, linked to the ticket id and the
                // FO025 form code.
                var notice = NotificationTaskService.InsertUserNoticeTaskModel("关键许可工作票(外包)已被驳回", entity.ID, entity.ORG_ID,
                    entity.APPLY_USER_ID.Value, entity.Nav_ApplyUser.NAME, DateTime.Now, DateTime.Now.AddHours(24), (int)TaskStatusEnum.B, FlowPermitType.FO025.ToString());
                // Ticket status, notice, approval, details and finished task are written in one
                // commit.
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



        /// <summary>
        /// 分页获取派工单信息
        /// </summary>
        /// <param name="pageFilter">参数</param>
        [Route("FullOrderPaged"), HttpPost]
        public PagedActionResult<T_FO_CRUCIAL_LICENSE_JOB_OUTSOURCE> FullOrderPaged([FromBody] KeywordPageFilter pageFilter)
        {

            PagedActionResult<T_FO_CRUCIAL_LICENSE_JOB_OUTSOURCE> result = new PagedActionResult<T_FO_CRUCIAL_LICENSE_JOB_OUTSOURCE>();
            // PARENT_NAME is not a stored column, so a non-empty PARENT_NAME rule is removed
            // before querying and applied in memory after the names are filled.
            var filter = pageFilter.FilterGroup.Rules.FirstOrDefault(t => t.Field == "PARENT_NAME");
            if (filter != null && !string.IsNullOrEmpty(filter.Value.ToString()))
                pageFilter.FilterGroup.Rules.Remove(filter);

            var departmentId = AppContext.CurrentSession.DepartmentID;
            var LoginUserId = AppContext.CurrentSession.UserID;
            var account = AppContext.CurrentSession.UserCode;
            // Built-in data rules are skipped; visibility is decided by the department logic
            // below.
            pageFilter.IgnoreDataRule = true;
            // Department of the first user with ENABLE_STATUS 0 whose approval role has the
            // literal name; null when none exists.
            var rDepartment = GetEntity<T_FM_USER>(t => t.Nav_ApproveRole != null && t.Nav_ApproveRole.NAME == "安环部负责人" && t.ENABLE_STATUS == 0)?.DEPARTMENT_ID;
            // The "admin" account, and users in that department, see every ticket.
            if (account == "admin" || departmentId == rDepartment)
            {
                result = GetOrderPageEntities<T_FO_CRUCIAL_LICENSE_JOB_OUTSOURCE>(null, pageFilter);
            }
            else
            {


                // Other users see tickets whose applicant's department is their own or one that
                // GetDepartmentIds adds. The session must have a department.
                List<Guid> departmentIds = new List<Guid> { departmentId.Value };
                DepartmentService.GetDepartmentIds(pageFilter.OrgId.Value, new List<Guid>() { departmentId.Value }, ref departmentIds);
                if (departmentIds != null && departmentIds.Any())
                {
                    result = GetOrderPageEntities<T_FO_CRUCIAL_LICENSE_JOB_OUTSOURCE>(t => t.Nav_ApplyUser.DEPARTMENT_ID != null && departmentIds.Contains(t.Nav_ApplyUser.DEPARTMENT_ID.Value), pageFilter);

                }
                else
                {
                    result.Data = null;
                }
            }

            if (result.Data.Any())
            {
                // All enabled departments of the org are loaded once, so level lookups run in
                // memory.
                var departments = GetEntities<T_FM_DEPARTMENT>(t => t.ENABLE_STATUS == (int)EnableStatusEnum.Enable, new BaseFilter(pageFilter.OrgId)).ToList();
                result.Data.ForEach(t =>
                {
                    if (t.Nav_ApplyUser != null && t.Nav_ApplyUser.DEPARTMENT_ID != null)
                    {
                        // PARENT_NAME becomes the nearest Department-type level above the
                        // applicant's department, or null when headquarters is reached first.
                        var department = GetDEPARTMENTLevel(departments, t.Nav_ApplyUser.DEPARTMENT_ID.Value);
                        t.PARENT_NAME = department?.NAME;
                    }
                });

                // The ordinal substring match narrows only the rows on the current page and drops
                // rows with a null PARENT_NAME.
                if (filter != null && !string.IsNullOrEmpty(filter.Value.ToString()))
                    result.Data = result.Data.Where(t => t.PARENT_NAME != null && t.PARENT_NAME.Contains(filter.Value.ToString()));
            }

            return result;
        }

        public T_FM_DEPARTMENT GetDEPARTMENTLevel(List<T_FM_DEPARTMENT> departList, Guid DepartmentID)
        {
            // Every id visited must be in departList; disabled departments are absent, so the
            // chain must be enabled throughout.
            var depar = departList.FirstOrDefault(t => t.ID == DepartmentID);
            // Headquarters yields null and a Department-type node yields itself. Other types
            // recurse to the parent. Example: team T, parent D (Department), returns D.
            if (depar.DEPARTMENT_TYPE == (int)DEPARTMENTTYPE.Headquarters)//部门类型为总公司
            {
                return null;
            }
            else if (depar.DEPARTMENT_TYPE == (int)DEPARTMENTTYPE.Department)//部门类型为部门
            {
                return depar;
            }
            else
            {
                // A node of another type must have a PARENT_ID, since .Value is read without a
                // check.
                depar = GetDEPARTMENTLevel(departList, depar.PARENT_ID.Value);
                return depar;
            }
        }
    }
}
