/*
 * Handles drill effect estimates. FullUpdate saves an estimate and its scored record rows, either
 * as a draft or as a submission that creates confirmation tasks for the record's unsigned users.
 * Check records the current user's confirmation and, once no other pending user is left, ends the
 * estimate and may create follow-up tasks for the holder of a fixed role. GetOrder returns an
 * estimate with its user list reordered, and DrillEstimateEnd passes the approval-end callback on.
 * Each write action gathers its changes and saves them inside a single UnifiedCommit call.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.CM;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System.Linq.Expressions;

namespace NORNEZA.SC.WebApi.Controllers.Api.CM
{
    /// <summary>
    /// 演练效果评估
    /// </summary>
    [Route("api/CM/CMDrillEstimate")]
    public class CMDrillEstimateController : AuthorizeApiController<T_CM_DRILL_ESTIMATE>
    {
        private IFMFlowPermitService MFlowPermitService { get; set; }
        private IPFApproveCallBackService ApproveCallBackService { get; set; }
        private IFMNotificationTaskService NotificationTaskService { get; set; }
        private IFMUserService UserService { get; set; }

        /// <summary>
        /// Stores the injected services. Check uses the user and notification services, and
        /// DrillEstimateEnd uses the callback service.
        /// </summary>
        public CMDrillEstimateController(IFMFlowPermitService mFlowPermitService,
            IPFApproveCallBackService approveCallBackService,
            IFMNotificationTaskService notificationTaskService,
        IFMUserService userService
            )
        {
            this.MFlowPermitService = mFlowPermitService;
            this.ApproveCallBackService = approveCallBackService;
            this.NotificationTaskService = notificationTaskService;
            this.UserService = userService;
        }

        /// <summary>
        /// 全量更新
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_CM_DRILL_ESTIMATE entity)
        {
            return this.SafeExecute(() =>
            {
                // The record rows are taken off the estimate and the navigation is cleared, so the
                // estimate and its rows are saved by separate calls in the commit below.
                var ListEstimateRecord = entity.Nav_ListEstimateRecord;
                entity.Nav_ListEstimateRecord = null;

                // Advice of 300 characters or more is rejected. Null or empty advice passes.
                if (!string.IsNullOrEmpty(entity.ADVISE) && entity.ADVISE.Length >= 300)
                {
                    throw new Exception("【其他改进方面】不能超过300个字符！");
                }

                // 保存
                if (entity.STATUS == PFStandardStatus.Draft)
                {
                    // The related item is cleared on each row before the batch save.
                    foreach (var item in ListEstimateRecord)
                    {
                        item.Nav_Item = null;
                    }

                    // The estimate update and the row save are made in one commit. The row save is
                    // skipped when the list is null or empty.
                    this.UnifiedCommit(() => 
                    {
                        if (entity != null) { this.UpdateEntityNoCommit(entity); };
                        if (ListEstimateRecord != null && ListEstimateRecord.Any()) { this.BantchSaveEntityNoCommit(ListEstimateRecord); }
                    });
                }


                // 提交则发送到人员
                else
                {
                    // i is the 1-based row number shown in the error. If the third row has no
                    // score, the message names row 3. Because this check runs before any task is
                    // built or saved, a missing score leaves nothing written.
                    int i = 1;
                    foreach (var item in ListEstimateRecord)
                    {
                        item.Nav_Item = null;
                        if (!item.SCORE.HasValue)
                        {
                            throw new Exception($"请选择评价结果【行：{i}】！");
                        }

                        i++;
                    }
                    var listTask = new List<T_FM_NOTIFICATION_TASK>();
                    T_FM_NOTIFICATION_TASK task = null;
                    // A task is fetched only when the estimate carries a task ID. Whatever the
                    // service returns is updated in the same commit.
                    if (entity.TaskID != Guid.Empty)
                    {
                        task = this.NotificationTaskService.GetEntityTask(entity.TaskID, "CM036_SHOWPRINT", -1);
                    }

                    // Loads users on the same drill record who are neither signed nor deleted.
                    // Nav_User is included so their names can be read.
                    var listUser = this.GetEntities<T_CM_DRILL_RECORD_USER_ESTIMATE>(
                        e => e.RECORD_ID == entity.RECORD_ID && !e.ISSIGN && !e.IS_DELETED,includeChildren:new string[] {"Nav_User"});
                    if (listUser != null && listUser.Any()) 
                    {
                        List<Guid> listSignUser = new List<Guid>();
                        List<string> listSignUserName = new List<string>();
                        // The IDs and names are filled in the same order, so each name lines up
                        // with its ID.
                        foreach (var item in listUser)
                        {
                            listSignUser.Add(item.USER_ID);
                            listSignUserName.Add(item.Nav_User.NAME);
                        }
                        // Creates one task per user, linked to the estimate, due one day after
                        // now.
                        listTask = this.NotificationTaskService.InsertUserNoticeTaskModels("演练效果评估确认", entity.ID, entity.ORG_ID,
                        listSignUser, listSignUserName, DateTime.Now, DateTime.Now.AddDays(1), 1, "CM036_SHOWPRINT", null);
                    }

                    // The estimate, the fetched task, the rows and the new tasks are committed
                    // together.
                    this.UnifiedCommit(() => {
                        if (entity != null) { this.UpdateEntityNoCommit(entity); };
                        if (task != null) { this.UpdateEntityNoCommit(task); }
                        if (ListEstimateRecord != null && ListEstimateRecord.Any()) { this.BantchSaveEntityNoCommit(ListEstimateRecord); }
                        if (listTask != null && listTask.Any()) { this.BantchSaveEntityNoCommit(listTask); }
                    });
                }
                
                return true;
            });
        }

        /// <summary>
        /// 确认
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Check")]
        public JsonActionResult<bool> Check([FromBody] KeywordFilter filter)
        {
            return this.SafeExecute(() =>
            {
                // Keyword must be the estimate's GUID in text form, or the Guid constructor
                // throws.
                Guid ESTIMATE_ID = new Guid(filter.Keyword);
                // 未确认用户
                T_CM_DRILL_ESTIMATE ability = this.GetEntity<T_CM_DRILL_ESTIMATE>(ESTIMATE_ID, new string[] {
                        "Nav_Record.Nav_ListUserEstimate"
                    });
                Guid taskId = Guid.Empty;
                // Parameter1 optionally carries the caller's task ID. When it is absent, taskId
                // stays Guid.Empty.
                if (!string.IsNullOrEmpty(filter.Parameter1)) taskId = new Guid(filter.Parameter1);
                // The estimate is loaded with its record's user list, which must not be empty.
                if (ability.Nav_Record.Nav_ListUserEstimate == null || !ability.Nav_Record.Nav_ListUserEstimate.Any())
                {
                    throw new Exception("获取确认信息失败！");
                }

                // 获取本人
                var loginID = NORNEZA.Infrastructure.Api.AppContext.CurrentSession.UserID;
                var loginSign = ability.Nav_Record.Nav_ListUserEstimate.FirstOrDefault(e => e.USER_ID == loginID);
                // Fails when the current user is not on the list, or has already agreed.
                if (loginSign == null)
                {
                    throw new Exception("未获取到需要您确认的信息！");
                }
                else if (loginSign.ISAGREE)
                {
                    throw new Exception("未获取到您未确认的信息！");
                }

                loginSign.ISAGREE = true;
                loginSign.MODIFIER_ID = loginID;
                loginSign.MODIFY_TIME = DateTime.Now;
                // Looks for any other user who has neither agreed nor signed. If none is found,
                // this confirmation is the last one needed.
                var nextEntity = ability.Nav_Record.Nav_ListUserEstimate.FirstOrDefault(e => e.ISAGREE == false && e.ISSIGN == false && e.USER_ID != loginID);

                T_FM_NOTIFICATION_TASK taskSafe = null;
                T_FM_NOTIFICATION_TASK taskKnowledge = null;// 人员培训充分
                // On the last confirmation the estimate moves to END. The user holding the named
                // role is looked up, and userName is passed by ref to the service.
                if (nextEntity == null)
                {
                    ability.STATUS = PFStandardStatus.END;
                    string userName = string.Empty;
                    var userModel = this.UserService.GetRoleUser(ref userName, "安环部负责人");
                    if (userModel != null)
                    {
                        taskSafe = this.NotificationTaskService.InsertUserNoticeTaskModel("请召开应急预案内部审核会", ESTIMATE_ID,
                            filter.OrgId, userModel.ID, userModel.NAME, DateTime.Now, DateTime.Now.AddDays(1), 2);

                    }

                    // 获取意见
                    var listRecord = this.GetEntities<T_CM_DRILL_ESTIMATE_RECORD>(e => e.ESTIMEATE_ID == ESTIMATE_ID && e.SCORE.HasValue && ((int)e.SCORE == 15 || (int)e.SCORE == 20), includeChildren: new string[] { "Nav_Item" });
                    // Rows scored 15 or 20 are loaded with their item. If any item name contains
                    // the training phrase, a second task is created for the same role user.
                    bool isQuestion = false;// 是否错误
                    if (listRecord!= null && listRecord.Any())
                    {
                        foreach (var item in listRecord)
                        {
                            // 没通过并且和“人员培训充分”相关
                            if (item.Nav_Item.NAME.Contains("人员培训充分"))
                            {
                                isQuestion = true;
                                break;
                            }
                        }
                        // Both follow-up tasks need the role user. If none was found, neither task
                        // is made.
                        if (isQuestion && userModel != null)
                        {
                            // 知识培训
                            taskKnowledge = this.NotificationTaskService.InsertUserNoticeTaskModel("请组织应急知识和技能培训", ESTIMATE_ID,
                                filter.OrgId, userModel.ID, userModel.NAME, DateTime.Now, DateTime.Now.AddDays(1), 2);
                        }
                    }

                }


                // The caller's task is fetched with an empty code. This also happens when taskId
                // is Guid.Empty.
                var task = this.NotificationTaskService.GetEntityTask(taskId, "", -1);

                // The user's confirmation and the fetched task are always written. The estimate is
                // written only when it was the last confirmation.
                this.UnifiedCommit(() => {
                    if (loginSign != null) { this.UpdateEntityNoCommit(loginSign); }

                    if (task != null) { this.UpdateEntityNoCommit(task); }
                    if (ability != null && nextEntity == null) { this.UpdateEntityNoCommit(ability); }
                    // The training task is saved only inside this block, which is reached when the
                    // safety task exists. Both tasks depend on the same role user.
                    if (taskSafe != null) 
                    {
                        if (taskSafe != null) { this.UpdateEntityNoCommit(taskSafe); };
                        if (taskKnowledge != null) { this.UpdateEntityNoCommit(taskKnowledge); };
                    }
                });

                return true;
            });
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetOrder")]
        public JsonActionResult<T_CM_DRILL_ESTIMATE> GetOrder([FromBody] KeywordFilter filter)
        {
            return this.SafeExecute(() =>
            {
                // Loads the estimate described by the filter, with whatever includes the filter
                // names.
                var model = this.GetEntity<T_CM_DRILL_ESTIMATE>(null, filter);
                // 排序
                if (model.Nav_Record != null && model.Nav_Record.Nav_ListUserEstimate!= null && model.Nav_Record.Nav_ListUserEstimate.Any())
                {
                    // OrderByDescending on the bool puts signed users (ISSIGN true) before
                    // unsigned ones.
                    model.Nav_Record.Nav_ListUserEstimate= model.Nav_Record.Nav_ListUserEstimate.OrderByDescending(e => e.ISSIGN).ToList();
                }
                return model;
            });
        }

        /// <summary>
        /// 审批结束接口
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("DrillEstimateEnd")]
        public JsonActionResult<bool> DrillEstimateEnd(string id)
        {
            return this.SafeExecute(() =>
            {
                // Passes the route string and id to the callback service and returns its result.
                return this.ApproveCallBackService
                .CallBack("CM/CMDrillPlan/DrillEstimateEnd", id);
            });
        }
    }
}
