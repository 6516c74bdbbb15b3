/*
 * Web API endpoints for a department's risk identification task: saving it, approval callbacks,
 * participant sign-off, record generation and paged queries. FullUpdate checks the task and
 * flattens its child collections. It then hands all of its writes to
 * MFlowPermitService.InsertApprove as a callback, which also starts approval when PUBLISH is
 * "SaveAndNotify". UserSignin marks the current user's participant and recorder rows as done. When
 * the user records at least one detail row and none of them is still pending, it builds one risk
 * record with its details, users, identifyings, files and to-do notices, and stages all of it for
 * a single UnifiedCommit. PersonalApprove and RejectUpdate pass approval outcomes through
 * ApproveCallBackService, OrderPagedAreaMineType narrows areas by department through mine types,
 * and the remaining endpoints delegate to the base controller's Wit* helpers. The org and user
 * used throughout come from AppContext.CurrentSession.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using AppContext = NORNEZA.Infrastructure.Api.AppContext;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    /// <summary>
    /// 任务表。记录部门的年度 安全风险辨识评估活动计划、会议内容等   Api
    /// </summary>
    [Route("api/HM/HMRiskTask")]
    [Route("api/HM/RiskTask")]
    public class RiskTaskController : AuthorizeApiController<T_HM_RISK_TASK>
    {
        /// <summary>
        /// FullUpdate uses this to register the approval; the task and its children are saved
        /// inside the callback it receives.
        /// </summary>
        private IFMFlowPermitService MFlowPermitService { get; set; }

        /// <summary>
        /// Loads or builds to-do task entities: the to-do updated in FullUpdate, the new notices
        /// and finish model in UserSignin, and the rejection notice in RejectUpdate.
        /// </summary>
        private IFMNotificationTaskService NotificationTaskService { get; set; }
        /// <summary>
        /// Generates the serial CODE of each new risk record in UserSignin, with code type 510.
        /// </summary>
        private IPFCodeRuleService CodeRuleService { get; set; }
        /// <summary>
        /// Forwards approval callbacks in PersonalApprove and supplies the approval lookup that
        /// RejectUpdate requires to succeed.
        /// </summary>
        private IPFApproveCallBackService ApproveCallBackService { get; set; }
        /// <summary>
        /// Supplies the mine types used by OrderPagedAreaMineType when the request names none.
        /// </summary>
        private IFMUserService UserService { get; set; }

        public RiskTaskController(
            IFMNotificationTaskService notificationTaskService,
            IPFCodeRuleService codeRuleService,
            IFMFlowPermitService mFlowPermitService, IPFApproveCallBackService approveCallBackService,
            IFMUserService userService)
        {
            // Each injected service is kept in a private property for the other methods of this
            // controller.
            NotificationTaskService = notificationTaskService;
            this.CodeRuleService = codeRuleService;
            MFlowPermitService = mFlowPermitService;
            ApproveCallBackService = approveCallBackService;
            UserService = userService;
        }

        #region 写操作

        #region 手写代码区

        /// <summary>
        /// 风险源辨识任务——修改
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_HM_RISK_TASK entity)
        {
            // Every check below throws before any write is staged, so a rejected request leaves
            // the stored task unchanged.
            return SafeExecute(() =>
            {
                // The child collections are captured here because the navigation properties are
                // set to null further down, and the callback still needs them.
                var files = entity.Nav_Files; //风险源辨识任务附件
                var riskDetail = entity.Nav_Detail; //详细清单
                var identifyings = entity.Nav_Identifyings; //危险源
                // At least one identification target is required, so an empty list stops the save
                // at this point.
                if (identifyings.Count == 0)
                {
                    throw new System.Exception("请选择辨识对象!");
                }

                var areas = entity.Nav_Areas; //辨识区域
                var users = new List<T_HM_RISK_TASK_USER>(); //参与人员集合
                // Each detail row must name an area and a recorder, and the first row missing
                // either one aborts the whole request.
                foreach (var detail in riskDetail)
                {
                    // The IDs are nullable, so both null and Guid.Empty count as missing.
                    if (detail.AREA_ID == Guid.Empty || detail.AREA_ID == null)
                    {
                        throw new System.Exception("请填写区域!");
                    }

                    if (detail.RECORD_USER_ID == Guid.Empty || detail.RECORD_USER_ID == null)
                    {
                        throw new System.Exception("请选择记录人员!");
                    }

                    // Only the participant who is the detail's recorder keeps the ROW_NO sent by
                    // the client. For recorder A with participants A, B and C, B and C get 999 and
                    // A keeps its value.
                    if (detail.Nav_Users != null)
                    {
                        //设置【记录人员】字段数值大才靠前
                        detail.Nav_Users.ForEach(user =>
                        {
                            if (user.USER_ID != detail.RECORD_USER_ID)
                            {
                                user.ROW_NO = 999;
                            }
                        });
                        // Participants from every detail are gathered into one flat list, and
                        // Nav_Users is cleared so the detail rows are saved without them. The list
                        // is saved separately in the callback.
                        users.AddRange(detail.Nav_Users);
                        detail.Nav_Users = null;
                    }
                }

                // When the request names no liable user, the current session user becomes
                // responsible for the task.
                if (entity.LIABLE_USER_ID == Guid.Empty || entity.LIABLE_USER_ID == null)
                {
                    //责任人
                    entity.LIABLE_USER_ID = AppContext.CurrentSession.UserID;
                }

                // The task's own navigation properties are cleared so the task row is updated on
                // its own. Each child collection goes through its own batch save in the callback.
                entity.Nav_Files = null;
                entity.Nav_Detail = null;
                entity.Nav_Identifyings = null;
                entity.Nav_Areas = null;
                // Back references on the link rows are cleared too, leaving each row tied to its
                // task and target only through ID fields.
                identifyings?.ForEach(identifying =>
                {
                    identifying.Nav_Identifying = null;
                    identifying.Nav_Task = null;
                });
                areas?.ForEach(o =>
                {
                    o.Nav_Area = null;
                    o.Nav_Task = null;
                });

                // When no initiating department is sent, it is taken from the current user's
                // DEPARTMENT_ID. It stays unset if the user is not found.
                if (!entity.INITIATING_DEPARTMENT.HasValue)
                {
                    var user = GetEntity<T_FM_USER>(t => t.ID == AppContext.CurrentSession.UserID);
                    if (user != null) entity.INITIATING_DEPARTMENT = user.DEPARTMENT_ID;
                }

                var orgID = AppContext.CurrentSession.OrgId;
                // Every save resets the task to draft and clears the approval code, so a plain
                // save never leaves an approval in progress.
                entity.STATUS = FOPreMeetingStatusEnum.草稿;
                entity.APPROVECODE = null;

                bool needApprove = false;

                T_FM_NOTIFICATION_TASK task = null;
                //判断是否发起审批
                if (entity.PUBLISH != null && entity.PUBLISH.Equals("SaveAndNotify"))
                {
                    //发起审批
                    //状态改为：待审批
                    entity.STATUS = FOPreMeetingStatusEnum.审批中;
                    // needApprove is passed to InsertApprove, which decides from it whether an
                    // approval is started.
                    needApprove = true;
                    // The approval code is the current local time to the second, written as 14
                    // digits.
                    entity.APPROVECODE = System.DateTime.Now.ToString("yyyyMMddHHmmss");
                    //更新代办任务状态
                    if (entity.TaskID != Guid.Empty)
                    {
                        // When the request carries a to-do TaskID, that to-do is fetched with code
                        // "HM061_SHOWPRINT". If it has no SOURCE_DATA_ID it is linked to this
                        // task, and it is updated inside the callback.
                        task = NotificationTaskService.GetEntityTask(entity.TaskID, "HM061_SHOWPRINT");
                        if (task.SOURCE_DATA_ID == null) task.SOURCE_DATA_ID = entity.ID;
                    }
                }

                // The approval level comes from substrings of LEVEL, and "3" is tested first.
                // "0,3" gives GS, "0" gives BM, and anything containing neither gives CJ.
                string level = "";
                if (entity.LEVEL.Contains("3"))
                {
                    level = "GS";
                }
                else if (entity.LEVEL.Contains("0"))
                {
                    level = "BM";
                }
                else
                {
                    level = "CJ";
                }

                // InsertApprove receives approval code, flow code "HM062", level, task ID, the
                // "HM061_SHOWPRINT" key and the approve flag. All of this method's writes are
                // staged inside the callback; none of them happen in the method body.
                this.MFlowPermitService.InsertApprove(entity.APPROVECODE, "HM062", level, entity.ID, "HM061_SHOWPRINT", null, needApprove, () =>
                {
                    // The task row is written without its children, because its navigation
                    // properties were cleared above.
                    if (entity != null) UpdateEntityNoCommit(entity);
                    if (task != null) UpdateEntityNoCommit(task);

                    // Each child collection is batch-saved only when it is non-null and non-empty,
                    // and the participant list gathered from the details is saved last.
                    if (files != null && files.Any()) BantchSaveEntityNoCommit(files);
                    if (identifyings != null && identifyings.Any()) BantchSaveEntityNoCommit(identifyings);
                    if (riskDetail != null && riskDetail.Any()) BantchSaveEntityNoCommit(riskDetail);
                    if (areas != null && areas.Any()) BantchSaveEntityNoCommit(areas);
                    if (users.Any()) BantchSaveEntityNoCommit(users);
                });

                // True is returned once InsertApprove returns; it does not say whether an approval
                // was started.
                return true;
            });
        }

        /// <summary>
        /// 风险源辨识任务——审批
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("PersonalApprove")]
        public JsonActionResult<bool> PersonalApprove(string id)
        {
            // The approval callback is forwarded under the route key
            // "HM/HMRiskTask/PersonalApprove", and its boolean result is returned unchanged.
            return SafeExecute(() =>
            {
                return ApproveCallBackService.CallBack("HM/HMRiskTask/PersonalApprove", id);
            });
        }

        /// <summary>
        /// 风险源辨识任务——获取用户在风险源处置时的转改状态
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetUserDealStatus")]
        public JsonActionResult<bool> GetUserDealStatus([FromBody] T_HM_RISK_TASK entity)
        {
            // Answers whether the current user still has unfinished work on the task, judged from
            // the participant rows of its detail rows.
            return SafeExecute(() =>
            {
                var orgID = AppContext.CurrentSession.OrgId;
                var filter = new BaseFilter(orgID);
                // A single include path loads the detail rows, their participant rows and each
                // participant's user entity.
                filter.Include = new List<string>()
                {
                    "Nav_Detail.Nav_Users.Nav_User"
                };
                var riskTask = GetEntity<T_HM_RISK_TASK>(t => t.ID == entity.ID, filter);
                var userID = AppContext.CurrentSession.UserID;
                bool status = false;
                // The loop stops at the first detail row where the user has a pending participant
                // row, so the result is true if any detail row has one. With no detail rows the
                // result is false.
                foreach (var risk in riskTask.Nav_Detail)
                {
                    //1.1 查询人员在单个区域下的状态
                    int currCount = risk.Nav_Users.Count(t =>
                        t.USER_ID == userID && t.DEAL_STATUS == FOUserShiftStatusEnum.未完成);
                    if (currCount > 0)
                    {
                        status = true;
                        break;
                    }

                    status = false;
                }

                return status;
            });
        }

        /// <summary>
        /// 风险源辨识，消除任务——危险源处置消除措施修改——保存并确定
        /// 操作人员确认，状态变为已确认，若所有确认，则状态改为已确认  
        /// 根据记录人员和使用人员生成危险源识别记录
        /// </summary>
        /// <param name="riskTask"></param>
        /// <returns></returns> 
        [HttpPost]
        [Route("UserSignin")]
        public JsonActionResult<bool> UserSignin([FromBody] T_HM_RISK_TASK riskTask)
        {
            // Signs the current user off on the task. Their participant rows and the detail rows
            // they record are marked done, and a risk record is built when the conditions below
            // hold. Nothing is written before the UnifiedCommit at the end.
            return SafeExecute(() =>
            {
                var orgID = AppContext.CurrentSession.OrgId;
                var userID = AppContext.CurrentSession.UserID;

                //1.1 更新当前操作人员
                var allTaskUsers = GetEntities<T_HM_RISK_TASK_USER>(t => t.Nav_Task_Detail.TASK_ID == riskTask.ID,
                    new BaseFilter(orgID));
                // allTaskUsers holds every participant row of the task across all its detail rows.
                // The detail rows are loaded with their area and recorder user, which the record
                // building below reads.
                var filter = new BaseFilter(orgID);
                filter.Include = new List<string>() { "Nav_Area", "Nav_User" };
                var allTaskDetails = GetEntities<T_HM_RISK_TASK_DETAIL>(t => t.TASK_ID == riskTask.ID, filter);
                // currUser is the current user's participant rows, and currUsers is the detail
                // rows the current user records. Both are set to 已完成 next.
                var currUser = allTaskUsers.Where(t => t.USER_ID == userID);
                var currUsers = allTaskDetails.Where(t => t.RECORD_USER_ID == userID);
                foreach (var user in currUser)
                {
                    user.DEAL_STATUS = FOUserShiftStatusEnum.已完成;
                }

                foreach (var detail in currUsers)
                {
                    detail.DEAL_STATUS = FOUserShiftStatusEnum.已完成;
                }

                //1.2 判断是否全部都已确认
                var count = currUsers.Count(t => t.DEAL_STATUS == FOUserShiftStatusEnum.未完成);

                // These lists collect the rows of the new risk record. They stay empty, and are
                // skipped at commit, when no record is built.
                T_HM_RISK_TASK entity = null;
                var models = new List<T_HM_RISK_RECORD>();

                var allUsers = new List<T_HM_RISK_RECORD_USER>();
                var allIdentifyings = new List<T_HM_RISK_RECORD_IDENTIFYING>();
                var allFiles = new List<T_HM_RISK_RECORD_FILE>();
                var details = new List<T_HM_RISK_RECORD_DETAIL>();
                var workdutys = new List<T_HM_RISK_RECORD_DETAIL_WORKDUTY>();
                var equipments = new List<T_HM_RISK_RECORD_DETAIL_EQUIPMENT>();
                var facilities = new List<T_HM_RISK_RECORD_DETAIL_FACILITIES>();

                List<T_FM_NOTIFICATION_TASK> sendNotices = null;
                T_FM_NOTIFICATION_TASK finishNotice = null;

                // A record is built only when the user records at least one detail row and none of
                // those rows is pending. A participant who records nothing gets only the status
                // update.
                if (count == 0 && currUsers.Any())
                {
                    // The task is reloaded with its identifyings, files and detail rows, because
                    // the record copies from them.
                    entity = GetEntity<T_HM_RISK_TASK>(riskTask.ID, new string[]
                    {
                        "Nav_Identifyings", "Nav_Files", "Nav_Detail.Nav_Area",
                        "Nav_Detail.Nav_User",
                    });

                    //产生记录
                    List<string> names = new List<string>();
                    List<Guid> ids = new List<Guid>();
                    List<string> recordUsers = new List<string>(); //记录人员名称
                    List<Guid> recordUsersIds = new List<Guid>(); //记录人员ids
                    // A single record is built per sign-off, covering every detail row this user
                    // records.
                    var generalRecord = new T_HM_RISK_RECORD();
                    generalRecord.ID = Guid.NewGuid();
                    // One serial number is requested from the code rule service for code type 510
                    // in the current org.
                    var codeFilter = new SystemCodeFilter();
                    codeFilter.CodeType = 510;
                    codeFilter.Count = 1;
                    codeFilter.OrgId = orgID;
                    var code = CodeRuleService.NewGenSerial(codeFilter);
                    generalRecord.CODE = code;
                    // The initiating department is copied only from an enabled user (ENABLE_STATUS
                    // 0), and is otherwise left unset.
                    var user = GetEntity<T_FM_USER>(t => t.ID == userID && t.ENABLE_STATUS == 0);
                    if (user != null)
                    {
                        generalRecord.INITIATING_DEPARTMENT = user.DEPARTMENT_ID;
                    }

                    generalRecord.NOTE_TAKER_ID = userID;
                    generalRecord.STATUS = FOPreMeetingStatusEnum.草稿;
                    generalRecord.START_TIME = entity.START_TIME;
                    generalRecord.END_TIME = entity.END_TIME;
                    // REQUEST_ID must be set on the task; calling .Value on an empty nullable
                    // throws and aborts the sign-off.
                    generalRecord.REQUEST_ID = entity.REQUEST_ID.Value;
                    generalRecord.ORG_ID = orgID;
                    generalRecord.LIABLE_USER_ID = entity.LIABLE_USER_ID;
                    generalRecord.PLAN_ID = entity.PLAN_ID;
                    // LEVEL is taken from the first detail row this user records. Condition 283
                    // guarantees such a row exists.
                    generalRecord.LEVEL = currUsers.FirstOrDefault().LEVEL;
                    generalRecord.TASK_ID = riskTask.ID;
                    models.Add(generalRecord);
                    // names, ids, recordUsersIds and recordUsers are parallel lists with one entry
                    // per record, used to build the to-do notices further down.
                    names.Add("危险源辨识记录" + DateTime.Now.ToShortDateString());
                    recordUsersIds.Add(userID.Value);
                    recordUsers.Add(currUsers.FirstOrDefault().Nav_User.NAME);
                    ids.Add(generalRecord.ID);
                    if (currUsers.Any())
                    {
                        //根据任务的系统危险源与本部门产生档案危险源
                        //获取关联 危险源后的详细清单
                        var areaList = currUsers.Select(t => t.AREA_ID).ToList();
                        //获取风险源档案信息
                        var filter2 = new BaseFilter(orgID);
                        filter2.Include = new List<string>()
                        {
                            "Nav_EvaluateRiskWorkduty", "Nav_EvaluateRiskEquipment", "Nav_DepartmentLiable",
                            "Nav_PostLiable"
                        };
                        var identifyings =
                            entity.Nav_Identifyings.Select(x => x.IDENTIFYING_ID).Distinct();
                        var evaluateRisks = GetEntities<T_HM_EVALUATE_RISK>(
                            t => areaList.Contains(t.AREA_ID.Value) && identifyings.Contains((Guid)t.IDENTIFYING_ID) &&
                                 t.STATUS == 0, filter2);
                        foreach (var detail in currUsers)
                        {
                            // A risk database row matches a detail row when both area and LEVEL
                            // are equal. Each match produces one record detail row.
                            var danger = evaluateRisks.Where(t => t.AREA_ID == detail.AREA_ID && t.LEVEL == detail.LEVEL);
                            if (danger.Any())
                            {
                                foreach (var riskDanger in danger)
                                {
                                    //【危险源数据库】数据产生【记录详细清单】
                                    T_HM_RISK_RECORD_DETAIL detailRecord = new T_HM_RISK_RECORD_DETAIL();
                                    detailRecord.ID = Guid.NewGuid();
                                    detailRecord.RECORD_ID = generalRecord.ID;
                                    detailRecord.AREA_ID = detail.AREA_ID;
                                    detailRecord.IDENTIFYING_ID = riskDanger.IDENTIFYING_ID;
                                    detailRecord.ORG_ID = orgID;
                                    // A risk database row without TYPE_ID stops the whole sign-off
                                    // and names that row. Because nothing has been committed yet,
                                    // the status changes above are not saved either.
                                    if (riskDanger.TYPE_ID == null)
                                    {
                                        throw new System.Exception("危险源数据库中名称:  " + riskDanger.NAME +
                                                                   "  的风险类别不能为空!");
                                    }

                                    detailRecord.TYPE_ID = riskDanger.TYPE_ID.Value;

                                    detailRecord.RISK_NAME = riskDanger.NAME;
                                    detailRecord.RISK_PLACE = riskDanger.RISK_PLACE;
                                    detailRecord.EVALUATE_RISK_ID = riskDanger.ID;
                                    detailRecord.OPERATION_STEP_ID = riskDanger.OPERATION_STEP_ID;
                                    // RISK_STATUS is cast from the risk row's STATUS, which the
                                    // query limited to 0. Every new detail starts as UnModify.
                                    detailRecord.RISK_STATUS = (HMOperationStepEnum)riskDanger.STATUS;
                                    detailRecord.MODIFY_TYPE = HMModifyEnum.UnModify;
                                    detailRecord.DEPARTMENT_LIABLE_ID = riskDanger.DEPARTMENT_LIABLE_ID;
                                    detailRecord.POST_LIABLE_ID = riskDanger.POST_LIABLE_ID;
                                    // The liable person is a user in the liable department whose
                                    // APPROVE_ROLE_ID equals the liable post. This lookup runs
                                    // once for each matched risk row.
                                    var liableUser = GetEntity<T_FM_USER>(t =>
                                        t.DEPARTMENT_ID == riskDanger.DEPARTMENT_LIABLE_ID &&
                                        t.APPROVE_ROLE_ID == riskDanger.POST_LIABLE_ID);
                                    // When no such user exists, the sign-off fails with the
                                    // department and post names, read from the navigations
                                    // included in filter2.
                                    if (liableUser == null)
                                    {
                                        throw new System.Exception("危险源数据库中未能找到责任单位:  " +
                                                                   riskDanger.Nav_DepartmentLiable.NAME + " 与责任岗位:  " +
                                                                   riskDanger.Nav_PostLiable.NAME + " 对应的责任人!");
                                    }

                                    detailRecord.LIABLE_USER_ID = liableUser.ID;
                                    // Each post linked to the risk row becomes a work-duty row,
                                    // and each linked equipment becomes an equipment row. Both
                                    // point at the new detail row's ID.
                                    if (riskDanger.Nav_EvaluateRiskWorkduty != null)
                                    {
                                        foreach (var workduty in riskDanger.Nav_EvaluateRiskWorkduty)
                                        {
                                            T_HM_RISK_RECORD_DETAIL_WORKDUTY model3 =
                                                new T_HM_RISK_RECORD_DETAIL_WORKDUTY();
                                            model3.WORKDUTY_ID = workduty.POST_ID;
                                            model3.RISK_RECORD_DETAIL_ID = detailRecord.ID;
                                            model3.ORG_ID = orgID;
                                            workdutys.Add(model3);
                                        }
                                    }

                                    if (riskDanger.Nav_EvaluateRiskEquipment != null)
                                    {
                                        foreach (var equipment in riskDanger.Nav_EvaluateRiskEquipment)
                                        {
                                            T_HM_RISK_RECORD_DETAIL_EQUIPMENT model4 =
                                                new T_HM_RISK_RECORD_DETAIL_EQUIPMENT();
                                            model4.EQUIPMENT_ID = equipment.EQUIPMENT_ID;
                                            model4.RISK_RECORD_DETAIL_ID = detailRecord.ID;
                                            model4.ORG_ID = orgID;
                                            equipments.Add(model4);
                                        }
                                    }

                                    details.Add(detailRecord);
                                }
                            }

                            //根据详细清单产生【记录人员对象】
                            //获取当前详细清单的参与人员
                            var users = allTaskUsers.Where(t => t.TASK_DETAIL_ID == detail.ID);
                            foreach (var user1 in users)
                            {
                                T_HM_RISK_RECORD_USER recordUser = new T_HM_RISK_RECORD_USER();
                                recordUser.RECORD_ID = generalRecord.ID;
                                recordUser.AREA_ID = detail.AREA_ID;
                                recordUser.USER_ID = user1.USER_ID;
                                recordUser.ORG_ID = detail.ORG_ID;
                                if (user1.USER_ID != userID)
                                {
                                    recordUser.DEAL_STATUS = FOUserShiftStatusEnum.未完成;
                                }
                                else
                                {
                                    recordUser.DEAL_STATUS = FOUserShiftStatusEnum.已完成;
                                }

                                allUsers.Add(recordUser);
                            }

                            // Duplicates by user and area are dropped after each detail row,
                            // keeping the first. Details in area X with users A, B and with users
                            // B, C give A, B, C once each for X.
                            allUsers = allUsers.DistinctBy(u => new { u.USER_ID, u.AREA_ID }).ToList();
                        }

                        //根据任务的危险源产生【记录危险源】
                        if (entity.Nav_Identifyings != null)
                        {
                            // Each identification target of the task is copied as a record target
                            // under the new record ID.
                            foreach (var identifying in entity.Nav_Identifyings)
                            {
                                T_HM_RISK_RECORD_IDENTIFYING model1 = new T_HM_RISK_RECORD_IDENTIFYING();
                                model1.RECORD_ID = generalRecord.ID;
                                model1.IDENTIFYING_ID = identifying.IDENTIFYING_ID;
                                model1.ORG_ID = orgID;
                                allIdentifyings.Add(model1);
                            }
                        }

                        //根据任务的附件产生【记录附件】
                        if (entity.Nav_Files != null)
                        {
                            // Each task attachment is copied by IMG_FILE_ID. The file ID must be
                            // set, or .Value throws.
                            foreach (var item in entity.Nav_Files)
                            {
                                T_HM_RISK_RECORD_FILE model2 = new T_HM_RISK_RECORD_FILE();
                                model2.RECORD_ID = generalRecord.ID;
                                model2.IMG_FILE_ID = item.IMG_FILE_ID.Value;
                                model2.ORG_ID = orgID;
                                allFiles.Add(model2);
                            }
                        }

                        //判断是否所有人员已确认，是则修改任务状态
                        var showTaskStatus = allTaskUsers.Where(t => t.DEAL_STATUS == FOUserShiftStatusEnum.未完成);
                        // When no participant row of the whole task is still pending, the task
                        // moves to WaitProcess. Otherwise its status stays as loaded.
                        if (!showTaskStatus.Any())
                        {
                            entity.STATUS = FOPreMeetingStatusEnum.WaitProcess;
                        }

                        //发送待办任务
                        var now = DateTime.Now;
                        // The notice runs from now to the end of the seventh day ahead. A sign-off
                        // at 10:00 on day D is due at 23:59:59 on day D+7, parsed back from the
                        // short date string in the current culture.
                        now = now.AddDays(7);
                        // One to-do with code "HM064" is created per entry of the parallel lists,
                        // so here one for the signing user.
                        sendNotices = NotificationTaskService.InsertUserNoticeTaskModels(names, ids, orgID, recordUsersIds, recordUsers, DateTime.Now,
                            DateTime.Parse(now.ToShortDateString() + " 23:59:59"), 0, "HM064");
                    }

                    // The finish model for the request's TaskID is built only when a record is
                    // built, so a sign-off that builds nothing leaves that to-do untouched.
                    finishNotice =
                        NotificationTaskService.FOGetTaskFinishModel(riskTask.TaskID, riskTask.ID, "");
                }

                UnifiedCommit(() =>
                {
                    // Only DEAL_STATUS and MODIFY_TIME of the participant rows and of the recorder
                    // detail rows are written.
                    BantchUpdateEntityNoCommit(currUser, new string[] { "DEAL_STATUS", "MODIFY_TIME" });
                    if (currUsers.Any()) BantchUpdateEntityNoCommit(currUsers, new string[] { "DEAL_STATUS", "MODIFY_TIME" });
                    // Only the STATUS column of the reloaded task is written, so its other fields
                    // are not overwritten.
                    if (entity != null) UpdateEntityNoCommit(entity, new string[] { "STATUS" });
                    // The new record rows are added rather than saved, because they all received
                    // fresh IDs above. Each list is added only when it is non-empty.
                    if (models != null && models.Any()) BantchAddEntityNoCommit(models);
                    if (allUsers != null && allUsers.Any()) BantchAddEntityNoCommit(allUsers);
                    if (allIdentifyings != null && allIdentifyings.Any()) BantchAddEntityNoCommit(allIdentifyings);
                    if (allFiles != null && allFiles.Any()) BantchAddEntityNoCommit(allFiles);
                    if (details != null && details.Any()) BantchAddEntityNoCommit(details);
                    if (workdutys != null && workdutys.Any()) BantchAddEntityNoCommit(workdutys);
                    if (equipments != null && equipments.Any()) BantchAddEntityNoCommit(equipments);
                    if (facilities != null && facilities.Any()) BantchAddEntityNoCommit(facilities);
                    if (sendNotices != null && sendNotices.Any()) BantchAddEntityNoCommit(sendNotices);
                    // The finish model is updated only when it was created, that is only in the
                    // record-building branch.
                    if (finishNotice != null) UpdateEntityNoCommit(finishNotice);
                });
                return true;
            });
        }

        /// <summary>
        /// 获取筛选的所有危险源-分页
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPagedAreaMineType")]
        public PagedActionResult<T_HM_RISK_AREA> OrderPagedAreaMineType([FromBody] KeywordPageFilter pageFilter)
        {
            // Reads an optional CHECKOBJECT rule as a mine type, restricts areas by department
            // through that mine type, and pages the result.
            return SafeGetPagedData<T_HM_RISK_AREA>(result =>
            {
                #region 重写逻辑【查询】

                System.Linq.Expressions.Expression<System.Func<T_HM_RISK_AREA, bool>> exp = null;
                List<int> listMineType = new List<int>();

                // Only the first filter group is examined, and only its first CHECKOBJECT rule is
                // used.
                if (pageFilter.FilterGroup.Groups.Count() > 0)
                {
                    var filterGroup = pageFilter.FilterGroup.Groups.ToList()[0];
                    //转换对象菜单
                    if (filterGroup.Rules.Count() > 0)
                    {
                        foreach (var rule in filterGroup.Rules)
                        {
                            if (rule.Field == "CHECKOBJECT")
                            {
                                try
                                {
                                    // A value that does not parse as an integer is ignored, and
                                    // the rule is still removed.
                                    listMineType.Add(int.Parse(rule.Value.ToString()));
                                }
                                catch
                                {
                                }

                                // The rule is removed so the generic paging below does not apply
                                // it as a field filter. The break right after it ends the foreach
                                // before the modified collection is enumerated again.
                                filterGroup.Rules.Remove(rule);
                                break;
                            }
                        }
                    }
                }

                if (listMineType == null)
                {
                    //未传参数则查当前用户的专业
                    listMineType = UserService.GetMineType(null);
                }

                // Mine types are mapped to departments through production units whose enum VALUE
                // is in the list. If no unit matches, exp stays null and no department condition
                // is added.
                if (listMineType != null && listMineType.Count > 0)
                {
                    //根据专业查出对应部门
                    var departmentProductionUnitList = GetEntities<T_FM_DEPARTMENT_PRODUCTION_UNIT>(e =>
                        e.Nav_Enums != null && listMineType.Contains(e.Nav_Enums.VALUE), null, "Nav_Enums");
                    if (departmentProductionUnitList != null && departmentProductionUnitList.Any())
                    {
                        var listDepID = departmentProductionUnitList.Select(e => e.DEPARTMENT_ID).ToList();
                        // Departments without a MineType are always included, together with the
                        // departments found through the production units.
                        var departmentList = GetEntities<T_FM_DEPARTMENT>(e =>
                            (!e.MineType.HasValue || listDepID.Contains(e.ID)));
                        var listDepId = new List<Guid>();
                        if (departmentList != null && departmentList.Any())
                        {
                            listDepId = departmentList.Select(e => e.ID).ToList();
                        }

                        if (listDepId.Count > 0)
                        {
                            // Areas without a department always pass, as do areas in one of the
                            // listed departments. When no department is found, only areas without
                            // a department remain.
                            exp = e => (!e.DEPARTMENT_ID.HasValue || listDepId.Contains(e.DEPARTMENT_ID.Value));
                        }
                        else
                        {
                            exp = e => !e.DEPARTMENT_ID.HasValue;
                        }
                    }
                }


                // Paging and ordering come from pageFilter, now without the CHECKOBJECT rule, and
                // the page data and total count are copied into the result.
                var data = GetOrderPageEntities(exp, pageFilter);

                result.Data = data.Data;
                result.TotalCount = data.TotalCount;
                #endregion

            });
        }

        [HttpPost]
        [Route("RejectUpdate")]
        public JsonActionResult<bool> RejectUpdate([FromBody] T_PF_APPROVE entity)
        {
            // Rejects the approval of a task: the approval lookup must succeed, the task becomes
            // 已驳回, and its liable user gets a to-do.
            return SafeExecute(() =>
            {
                T_PF_APPROVE approveEntity = null;
                List<T_PF_APPROVE_DETAIL> details = null;
                T_FM_NOTIFICATION_TASK noticeEntity = null;
                string currAssginee = string.Empty;
                // DATA_ID of the approval identifies the task, which is loaded with its liable
                // user because the notice needs the user's name.
                var record = GetEntity<T_HM_RISK_TASK>(entity.DATA_ID, new string[] { "Nav_LiableUser" });
                var result = ApproveCallBackService.GetApproject(entity, ref approveEntity, ref details, ref noticeEntity,
                    ref currAssginee);
                // A false result from GetApproject stops the rejection before any write is staged.
                if (!result) throw new Exception("驳回失败！");
                record.STATUS = FOPreMeetingStatusEnum.已驳回;
                // The rejection to-do uses code "HM062", is due 24 hours from now, and requires
                // LIABLE_USER_ID to be set.
                var sendNotice = NotificationTaskService.InsertUserNoticeTaskModel("风险源辨识任务-驳回", entity.DATA_ID,
                    record.ORG_ID, record.LIABLE_USER_ID.Value, record.Nav_LiableUser.NAME, DateTime.Now,
                    DateTime.Now.AddHours(24), 0, "HM062");

                // Only the task and the new notice are written in this commit.
                UnifiedCommit(() =>
                {
                    if (record != null) UpdateEntityNoCommit(record);
                    if (sendNotice != null) AddEntityNoCommit(sendNotice);
                });
                return true;
            });
        }

        #endregion

        #region Api generate 2022-06-17 11:10:56

        /// <summary>
        /// 获取实体列表-种类
        /// 不带权限过滤 默认优先执行全权限过滤
        /// </summary>
        /// <param name="filter">条件参数</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_RISK_TASK>> Entities([FromBody] KeywordFilter filter)
        {
            // Like the other generated endpoints, this passes null as the first argument to the
            // base helper, together with the request filter.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 获取实体列表-种类
        /// 不带权限过滤 默认优先执行全权限过滤
        /// </summary>
        /// <param name="filter">条件参数</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_RISK_TASK>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 分页获取实体-种类
        /// 不带权限过滤 默认优先执行全权限过滤
        /// </summary>
        /// <param name="pageFilter">条件参数</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_RISK_TASK> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paging parameters come from the body as sent, and the base helper builds the result.
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 分页获取实体-种类
        /// 不带权限过滤 默认优先执行全权限过滤
        /// </summary>
        /// <param name="pageFilter">条件参数</param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_RISK_TASK> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 获取实体-种类
        /// 不带权限过滤 默认优先执行全权限过滤
        /// </summary>
        /// <param name="filter">条件参数</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_HM_RISK_TASK> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }

        /// <summary>
        /// 删除-种类
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The id arrives as a query string and is passed unchanged to the base delete helper.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新实体-种类
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_HM_RISK_TASK entity)
        {
            // The task is updated through the base helper without the child flattening and
            // validation that FullUpdate performs.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量编辑
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_RISK_TASK> entity)
        {
            // A null body passes null to the batch helper instead of failing here.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 删除-种类
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The ids string is passed unchanged; splitting and deleting happen in the base
            // helper.
            return WitRealBatchDelete(ids);
        }

        #endregion

        #endregion
    }
}
