/*
 * Prepares, saves and confirms ability-evaluation records, each with one row per configured
 * evaluation project and a list of evaluating users. GetNew builds an unsaved record with its
 * project rows, and the client edits it and sends it back to FullUpdate. FullUpdate persists the
 * record in one commit and, once it is no longer a draft, sends notification tasks to the
 * evaluators. Each evaluator then calls Check, and when the last one confirms, a task goes to the
 * holder of a set role. CheckAuditEnd passes the end-of-approval callback to a shared service.
 */
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Mvc;
using System;
using Autofac;
using NORNEZA.Utility;
using NORNEZA.MS.Domain.Entities.CM;
using NORNEZA.BaseData.Domain.Enums.PF;
using AutoMapper.Execution;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Autofac.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.MS.Domain.Entities.SC;
using System.ComponentModel.Design;

namespace NORNEZA.SC.WebApi.Controllers.Api.CM
{
    /// <summary>
    /// Every action route below is appended to this base path.
    /// </summary>
    [Route("api/CM/CMAbilityEvaluate")]
    public class CMAbilityEvaluateController : AuthorizeApiController<T_CM_ABILITY_EVALUATE>
    {
        private IFMFlowPermitService MFlowPermitService { get; set; }
        /// <summary>
        /// Used only by CheckAuditEnd to forward the approval callback.
        /// </summary>
        private IPFApproveCallBackService ApproveCallBackService { get; set; }

        /// <summary>
        /// Creates the evaluator and reviewer tasks and loads the task a request came from, in
        /// FullUpdate and Check.
        /// </summary>
        private IFMNotificationTaskService NotificationTaskService { get; set; }
        /// <summary>
        /// Used by Check to find the user holding the reviewer role.
        /// </summary>
        private IFMUserService UserService { get; set; }



        /// <summary>
        /// The services come from the dependency container and are only stored here.
        /// </summary>
        public CMAbilityEvaluateController(IFMFlowPermitService mFlowPermitService,
          IPFApproveCallBackService approveCallBackService,
          IFMNotificationTaskService notificationTaskService,
          IFMUserService userService

          )
        {
            MFlowPermitService = mFlowPermitService;
            ApproveCallBackService = approveCallBackService;
            NotificationTaskService = notificationTaskService;
            UserService = userService;
        }

        /// <summary>
        /// 获取新对象
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("GetNew")]
        public JsonActionResult<T_CM_ABILITY_EVALUATE> GetNew([FromBody] KeywordFilter filter)
        {
            // Failures are reported by throwing inside this lambda, as with the configuration
            // error below.
            return SafeExecute(() =>
            {
                T_CM_ABILITY_EVALUATE entity = new T_CM_ABILITY_EVALUATE();
                // Loads every configured project, ordered by EVALUATE_CONTENT, so the rows are
                // created in that order.
                var project = this.GetEntities<T_CM_ABILITY_PROJECT>().OrderBy(e => e.EVALUATE_CONTENT);
                if (project != null && project.Any())
                {
                    var dateNow = DateTime.Now;
                    // UserID is nullable, and .Value throws when the session has no user.
                    var userId = AppContext.CurrentSession.UserID.Value;
                    // The ID is made here so that child rows can carry EVALUATE_ID; GetNew saves
                    // nothing to the database.
                    entity.ID = Guid.NewGuid();
                    entity.ORG_ID = filter.OrgId;
                    entity.CREATE_TIME = dateNow;
                    entity.MODIFY_TIME = dateNow;
                    entity.CREATER_ID = userId;
                    entity.MODIFIER_ID = userId;
                    entity.Nav_ListProject = new List<T_CM_ABILITY_EVALUATE_PROJECT>();
                    // Starts empty for the client to fill in with evaluators before FullUpdate.
                    entity.Nav_Users = new List<T_CM_ABILITY_EVALUATE_USER>();
                    foreach (var e in project)
                    {
                        // One row per project, keeping Nav_EvaluateProject so the client can show
                        // the project content; for example, three configured projects give three
                        // rows, each with its own new ID.
                        entity.Nav_ListProject.Add(
                            new T_CM_ABILITY_EVALUATE_PROJECT
                            {
                                ID = Guid.NewGuid(),
                                EVALUATE_ID = entity.ID,
                                PROJECT_ID = e.ID,
                                Nav_EvaluateProject = e,
                                IS_DELETED = false,
                                ORG_ID = filter.OrgId,
                                CREATE_TIME = dateNow,
                                MODIFY_TIME = dateNow,
                                CREATER_ID = userId,
                                MODIFIER_ID = userId,
                            }
                            );
                    }
                }
                else
                {
                    // Without any configured projects no record can be built, so the user is told
                    // where to set them up.
                    throw new Exception("请先配置评估项目表！【系统管理 => 应急管理设置 => 评估项目】");
                }
                return entity;
            });

        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_CM_ABILITY_EVALUATE entity)
        {
            return SafeExecute(() =>
            {
                // The collections are detached and the navigations set to null so the parent
                // update saves only the record, while the children are batch-saved below.
                var listUsers = entity.Nav_Users;
                entity.Nav_Users = null;
                var listListProject = entity.Nav_ListProject;
                entity.Nav_ListProject = null;
                List<T_FM_NOTIFICATION_TASK> listTask = null;
                T_FM_NOTIFICATION_TASK taskEnd = null;

              
                // At least one evaluator is required, even when saving a draft.
                if (listUsers == null || !listUsers.Any())
                {
                    throw new Exception("请选择评估人员！");
                }
                if (listListProject.Any())
                {
                    foreach (var e in listListProject)
                    {
                        // Clears the loaded project entity so that only PROJECT_ID is saved with
                        // each row.
                        e.Nav_EvaluateProject = null;
                    }
                }

                // Drafts skip the checks and the task creation and are just saved.
                if (entity.STATUS != PFStandardStatus.Draft)
                {
                    if (listListProject.Any())
                    {
                        // The row number is 1-based; for example, if the third row has no
                        // PLATFORM_TYPE, the message names row 3.
                        var line = 1;
                        foreach (var e in listListProject)
                        {
                            if (e.PLATFORM_TYPE == null)
                            {
                                throw new Exception("请选择行【" + line + "】的评估情况！");
                            }
                            line++;
                        }

                        List<Guid> listUserID = new List<Guid>();
                        List<string> listUserName = new List<string>();

                        // Evaluators marked deleted get no task, and only IDs that match a
                        // T_FM_USER row are used, so names and IDs stay paired.
                        var listUserIDTem = from e in listUsers where !e.IS_DELETED select e.USER_ID;
                        var listUser = GetEntities<T_FM_USER>(e => listUserIDTem.Contains(e.ID));
                        foreach (var eu in listUser)
                        {
                            listUserID.Add(eu.ID);
                            listUserName.Add(eu.NAME);
                        }
                        // Creates one task per evaluator, linked to this record, due one day after
                        // now, under code CM026_SHOWPRINT.
                        listTask = NotificationTaskService.InsertUserNoticeTaskModels("应急能力评估确认", entity.ID, entity.ORG_ID, listUserID, listUserName, DateTime.Now, DateTime.Now.AddDays(1), 0, "CM026_SHOWPRINT", AppContext.CurrentSession.UserID);
                    }
                    else
                    {
                        throw new Exception("未获取到评估明细，操作失败！");
                    }
                    
                    // A non-empty TaskID means the save came from an existing task; that task is
                    // loaded, given this record as its source if it has none, and saved in the
                    // same commit.
                    if (entity.TaskID != Guid.Empty)
                    {
                        taskEnd = NotificationTaskService.GetEntityTask(entity.TaskID, "CM026_SHOWPRINT",-1);
                        if (taskEnd.SOURCE_DATA_ID == null)
                        {
                            taskEnd.SOURCE_DATA_ID = entity.ID;
                        }
                    }
                }



                // All writes go through one UnifiedCommit so that the record, the originating
                // task, the evaluators, the rows and the new tasks are saved together.
                UnifiedCommit(() =>
                {
                    if (entity != null) UpdateEntityNoCommit(entity);
                    if (taskEnd != null) UpdateEntityNoCommit(taskEnd);


                    // Rows are saved with their IS_DELETED flags as sent by the client, deleted
                    // evaluators included.
                    if (listUsers != null && listUsers.Any()) BantchSaveEntityNoCommit(listUsers);
                    if (listListProject != null && listListProject.Any()) BantchSaveEntityNoCommit(listListProject);
                    if (listTask != null && listTask.Any()) BantchSaveEntityNoCommit(listTask);
                });

                return true;
            });
        }

        [HttpPost]
        [Route("Check")]
        public JsonActionResult<bool> Check([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // Keyword must be the record's GUID; a malformed value throws here.
                Guid id = new Guid(filter.Keyword);
                T_CM_ABILITY_EVALUATE ability = GetEntity<T_CM_ABILITY_EVALUATE>(id, new[] { "Nav_Users" });

                Guid taskId = Guid.Empty;
                // Parameter1 optionally names the task being acted on; when it is empty the ID
                // stays Guid.Empty.
                if (!string.IsNullOrEmpty(filter.Parameter1)) taskId = new Guid(filter.Parameter1);

                // Under 驳回 each evaluator confirms separately; any other status goes straight to
                // Audited.
                if (ability.STATUS == PFStandardStatus.驳回)
                {
                    if (ability.Nav_Users == null || !ability.Nav_Users.Any())
                    {
                        throw new Exception("获取确认信息失败！");
                    }

                    Guid? loginID = AppContext.CurrentSession.UserID;
                    // The current user must be listed as an evaluator and must not have confirmed
                    // already.
                    var loginSign = ability.Nav_Users.FirstOrDefault(e => e.USER_ID == loginID);
                    if (loginSign == null)
                    {
                        throw new Exception("未获取到需要您确认的信息！");
                    }
                    if (loginSign.ISCHECK)
                    {
                        throw new Exception("未获取到您未确认的信息！");
                    }
                    loginSign.ISCHECK = true;
                    loginSign.MODIFIER_ID = loginID;
                    loginSign.MODIFY_TIME = DateTime.Now;

                    // Looks for any other evaluator still unconfirmed. For example, with three
                    // evaluators of whom two have confirmed, the third finds none, which moves the
                    // record to Modify.
                    var loginSignLast = ability.Nav_Users.FirstOrDefault(e => e.ISCHECK == false && e.USER_ID != loginID);
                    T_FM_NOTIFICATION_TASK taskSafe = null;
                    if (loginSignLast == null)
                    {
                        ability.STATUS = PFStandardStatus.Modify;
                        string roleName = string.Empty;
                        // If nobody holds the role "安环部负责人", no reviewer task is made, but the
                        // status still changes.
                        var auditUser = UserService.GetRoleUser(ref roleName, "安环部负责人");
                        if (auditUser != null)
                        {
                            taskSafe = NotificationTaskService.InsertUserNoticeTaskModel("应急能力评估确认", id, filter.OrgId, auditUser.ID, auditUser.NAME, DateTime.Now, DateTime.Now.AddDays(1), 0, "CM026_SHOWPRINT");
                        }
                    }
                    // The originating task is loaded with an empty code and saved with the
                    // confirmation in one commit.
                    var task = NotificationTaskService.GetEntityTask(taskId, "", -1);
                    UnifiedCommit(() =>
                    {
                        if (loginSign != null) UpdateEntityNoCommit(loginSign);
                        if (task != null) UpdateEntityNoCommit(task);
                        if (ability != null) UpdateEntityNoCommit(ability);
                        if (taskSafe != null) UpdateEntityNoCommit(taskSafe);
                    });
                }
                else
                {
                    // Sets Audited without looking at the evaluators.
                    ability.STATUS = PFStandardStatus.Audited;
                    var task = NotificationTaskService.GetEntityTask(taskId, "", -1);
                    UnifiedCommit(() =>
                    {
                        if (task != null) UpdateEntityNoCommit(task);
                        if (ability != null) UpdateEntityNoCommit(ability);
                    });
                }
                return true;
            });
        }

        /// <summary>
        /// 审核后流程结束操作
        /// </summary>
        /// <param name="id">记录标识</param>
        [HttpGet]
        [Route("DrillPlanEnd")]
        public JsonActionResult<bool> CheckAuditEnd(string id)
        {
            // Returns the callback service's result for this route key and record id.
            return SafeExecute(() =>
            {
                return ApproveCallBackService.CallBack("CM/CMAbilityEvaluate/DrillPlanEnd", id);
            });
        }
    }
}
