/*
 * Serves HTTP endpoints for a yearly risk evaluation plan. A full save can also submit the plan
 * for review by its deputy group leader and group leader. Other endpoints report whether the
 * current user still has to act, record a leader's approval or rejection, record per-detail
 * sign-in, forward a workflow callback, and pass list and CRUD calls to the base controller.
 * Progress is held in the plan's STATUS, its two leader opinion fields and each detail's
 * DEAL_STATUS. Writes are staged with NoCommit calls, either inside UnifiedCommit or in callbacks
 * handed to the notification and flow permit services.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using AppContext = NORNEZA.Infrastructure.Api.AppContext;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    /// <summary>
    /// Both prefixes reach every action. PersonalApprove hands the callback service a path built on
    /// the first prefix.
    /// </summary>
    [Route("api/HM/HMEvaluationPlan")]
    [Route("api/HM/EvaluationPlan")]
    public class EvaluationPlanController : AuthorizeApiController<T_HM_EVALUATION_PLAN>
    {
        private IFMFlowPermitService MFlowPermitService { get; set; }
        private IFMNotificationTaskService NotificationTaskService { get; set; }
        private IPFApproveCallBackService ApproveCallBackService { get; set; }
        private IFMDepartmentService DepartmentService { get; set; }
        /// <summary>
        /// All four services come from dependency injection. They are used only by the workflow
        /// actions, not by the list and CRUD passthroughs.
        /// </summary>
        public EvaluationPlanController(IFMNotificationTaskService notificationTaskService, IFMFlowPermitService mFlowPermitService, IPFApproveCallBackService approveCallBackService, IFMDepartmentService departmentService)
        {
            NotificationTaskService = notificationTaskService;
            MFlowPermitService = mFlowPermitService;
            ApproveCallBackService = approveCallBackService;
            DepartmentService = departmentService;
        }
        #region 风险管控项目评估计划-组长保存逻辑
        /// <summary>
        /// 风险管控项目评估计划-完整编辑保存逻辑
        /// </summary>
        /// <param name="entity"><see cref="T_HM_EVALUATION_PLAN"/></param>
        /// <returns>true:保存成功|false:保存失败</returns>
        /// <remarks>
        /// 1. 这里需要注意的是entity需要将组长和副组长数据传过来，因为这两个是在列表里的
        /// </remarks>
        [HttpPost, Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_HM_EVALUATION_PLAN entity)
        {
            // Every validation exception below is thrown before UnifiedCommit is reached, so a
            // rejected request stages no writes.
            return SafeExecute(() =>
            {
                #region 01.初始化数据
                // The detail and file collections are detached from the plan so the plan row is
                // updated alone. The children are then saved by their own batch calls in the
                // commit below.
                var Nav_Details = entity.Nav_Details;
                var files = entity.Nav_Files;
                entity.Nav_Details = null;
                entity.Nav_Files = null;
                // Every full save makes the caller the release user. ChargeUserAgree later sends
                // the rejection notice to this user.
                entity.RELEASE_USER_ID = AppContext.CurrentSession.UserID;//发布人
                // A department sent by the client is kept. Otherwise the caller's department is
                // used, and it stays empty if the user row is not found.
                if (!entity.INITIATING_DEPARTMENT.HasValue)
                {
                    var user = GetEntity<T_FM_USER>(t => t.ID == AppContext.CurrentSession.UserID);
                    if (user != null) entity.INITIATING_DEPARTMENT = user.DEPARTMENT_ID;//拟定部门取当前用户的部门
                }
                T_FM_NOTIFICATION_TASK notice = null;
                T_FM_NOTIFICATION_TASK finishNotice = null;
                var areas = new List<T_HM_EVALUATION_DETAIL_AREA>();
                var identifyings = new List<T_HM_EVALUATION_DETAIL_IDENTIFYING>();
                // This starts as an empty list, not null, so the batch save of templates in the
                // commit receives an empty set when the plan is not being submitted.
                IEnumerable<T_PF_APPROVE_TEMP_DETAIL> teamLeaders = new List<T_PF_APPROVE_TEMP_DETAIL>();
                #endregion
                #region 02.构建发送通知的相关信息
                // Only the exact value "SaveAndNotify" triggers validation and submission. Any
                // other value, or null, just saves the data.
                if (entity.PUBLISH != null && entity.PUBLISH.Equals("SaveAndNotify"))
                {
                    if(Nav_Details.Count() == 0) { throw new Exception("请填写子表内容"); }//SaveAndNotify前校验任务明细必填（工作活动 任务）
                    // Only details not flagged IS_DELETED are checked. Each needs both times with
                    // start not after end, and the area check rejects only a null collection.
                    Nav_Details.Where(t => !t.IS_DELETED).ForEach(detail => {

                        if (detail.START_TIME == null || detail.END_TIME == null)
                            throw new Exception("请填写开始时间和结束时间");
                        if (detail.START_TIME > detail.END_TIME)
                            throw new Exception("开始时间不能大于结束时间");
                        if (detail.Nav_Areas == null) {
                            throw new Exception("辨识区域不能为空");
                        }
                    });
                    // Both leaders are required because the review goes to one of them and the
                    // other's opinion must also reach Approved before the plan completes.
                    if (entity.DEPUTY_GROUP_LEADER_ID == null || entity.GROUP_LEADER_ID==null)
                    {
                        throw new Exception("组长或副组长未填写");
                    }
                    #region 更改流程步骤
                    // Clearing the audit opinion and resetting both opinions to Wait lets a plan
                    // rejected earlier start review again from scratch.
                    entity.AUDIT_OPINION = "";
                    entity.DEPUTY_GROUP_LEADER_OPINION = HMOpinionEnmu.Wait;
                    entity.GROUP_LEADER_OPINION = HMOpinionEnmu.Wait;
                    // By default the review notice goes to the deputy. If the deputy is the
                    // submitter, the deputy's opinion is pre-set to Approved and the notice goes
                    // to the group leader instead. The plan then needs only that one approval.
                    var userId = entity.DEPUTY_GROUP_LEADER_ID;
                    //如果当前用户是副组长，则审核人应该改成组长
                    if (entity.DEPUTY_GROUP_LEADER_ID == AppContext.CurrentSession.UserID)
                    {
                        userId = entity.GROUP_LEADER_ID;
                        entity.DEPUTY_GROUP_LEADER_OPINION = HMOpinionEnmu.Approved;
                    }
                    entity.STATUS = FOPreMeetingStatusEnum.STATUS_9;
                    // The deadline is 23:59:59 of the day after submission. It is built by
                    // formatting tomorrow's short date string and parsing it back with the time
                    // appended. The earlier null check on both leaders guarantees userId has a
                    // value.
                    notice = NotificationTaskService.InsertUserNoticeTaskModel($"{entity.EVALUATION_DATE.Year.ToString()}年度风险评价计划审核表",
                       entity.ID, entity.ORG_ID, userId.Value, "", DateTime.Now, DateTime.Parse(DateTime.Now.AddDays(1).ToShortDateString() + " 23:59:59"), 0, "HM042_SHOWPRINT");
                    // A non-empty TaskID means the request came from an existing to-do. That task
                    // is fetched so it can be marked finished, and only its status, time and
                    // modifier columns are written at commit.
                    if (entity.TaskID != Guid.Empty)//获取完成任务对象
                    {//修改待办任务的待办类型
                        finishNotice = NotificationTaskService.FOGetTaskFinishModel(entity.TaskID, entity.ID, "HM042_SHOWPRINT");
                    }
                    #endregion
                    #region 修改默认审核人SaveAndNotify
                    //需要修改原始审核模板，添加组长和副组长
                    teamLeaders = GetEntities<T_PF_APPROVE_TEMP_DETAIL>(t => t.NAME == "风险管理小组组长" || t.NAME == "风险管理小组副组长", new BaseFilter(entity.ORG_ID));
                    if (teamLeaders != null && teamLeaders.Any())
                    {
                        foreach (var item in teamLeaders.Where(t=>t.NAME== "风险管理小组组长"))
                        {
                            item.DEFAULT_APPROVE_USER_ID = entity.GROUP_LEADER_ID;
                        }
                        foreach (var item in teamLeaders.Where(t=>t.NAME== "风险管理小组副组长"))
                        {
                            item.DEFAULT_APPROVE_USER_ID = entity.DEPUTY_GROUP_LEADER_ID;
                        }
                    }
                    #endregion
                }
                #endregion
                #region 03.通用保存逻辑
                // This runs over every detail, including deleted ones. It moves areas and
                // identifyings into flat lists and nulls the navigation properties so the detail
                // batch save does not carry them.
                Nav_Details.ForEach(detail =>
                {
                    if (detail.Nav_Areas != null)
                    {
                        areas.AddRange(detail.Nav_Areas);
                        detail.Nav_Areas = null;
                    }
                    if (detail.Nav_Identifyings != null)
                    {
                        identifyings.AddRange(detail.Nav_Identifyings);
                        detail.Nav_Identifyings = null;
                    }
                });
                // The areas, identifyings, plan, details, files, new notice, finished task and
                // template rows are all staged without committing. UnifiedCommit then commits them
                // together.
                UnifiedCommit(() =>
                {
                    if (areas.Any()) BantchSaveEntityNoCommit(areas);
                    if (identifyings.Any()) BantchSaveEntityNoCommit(identifyings);
                    if (entity != null) UpdateEntityNoCommit(entity);
                    if (Nav_Details.Any()) BantchSaveEntityNoCommit(Nav_Details);
                    if (files != null && files.Any()) BantchSaveEntityNoCommit(files);
                    if (notice != null) AddEntityNoCommit(notice);
                    if (finishNotice != null) UpdateEntityNoCommit(finishNotice, "NOTICE_STATUS", "TASK_DT", "MODIFIER_ID");//修改公共语法
                    if (teamLeaders != null) BantchSaveEntityNoCommit(teamLeaders);
                });
                #endregion
                return true;
            });
        }
        #endregion
        #region 风险管控项目评估计划-回显
        /// <summary>
        /// 风险管控项目评估计划-当前用户是否待审核
        /// </summary>
        /// <param name="entity"><see cref="T_HM_EVALUATION_PLAN"/></param>
        /// <returns>true:待审核|false:无需审核</returns>
        /// <remarks>
        /// 1. 这里需要注意的是entity只需要传ID字段
        /// </remarks>
        [HttpPost, Route("GetEvaluationPlan")]
        public JsonActionResult<bool> GetEvaluationPlan([FromBody] T_HM_EVALUATION_PLAN entity)
        {
            return SafeExecute(() =>
            {
                // Only the ID of the posted body is read. All other values come from the stored
                // plan.
                var model = GetEntity<T_HM_EVALUATION_PLAN>(entity.ID.ToString());
                var orgId=AppContext.CurrentSession.OrgId;
                var userId=AppContext.CurrentSession.UserID;
                // A leader is pending while their opinion is Wait or still null. For example, once
                // the deputy has approved, the group leader with a Wait opinion gets true and the
                // deputy gets false.
                bool flag_1 = model.DEPUTY_GROUP_LEADER_ID == userId && (model.DEPUTY_GROUP_LEADER_OPINION == HMOpinionEnmu.Wait || model.DEPUTY_GROUP_LEADER_OPINION == null);
                bool flag_2 = model.GROUP_LEADER_ID == userId && (model.GROUP_LEADER_OPINION == HMOpinionEnmu.Wait || model.GROUP_LEADER_OPINION == null);

                if (flag_1 || flag_2)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            });
        }
        #endregion
        #region 获取当前用户是否已处理
        /// <summary>
        /// 获取当前登录用户是否已经处理
        /// </summary>
        /// <param name="entity"><see cref="T_HM_EVALUATION_PLAN"/></param>
        /// <returns>true:待处理|false:已处理</returns>
        [HttpPost, Route("GetUserDealStatus")]
        public JsonActionResult<bool> GetUserDealStatus([FromBody] T_HM_EVALUATION_PLAN entity)
        {
            return SafeExecute(() =>
            {
                var userID = AppContext.CurrentSession.UserID;
                // Any detail row of this plan that is assigned to the caller and still has
                // DEAL_STATUS 0 counts as unhandled. One such row is enough to return true.
                var userCount = GetCount<T_HM_EVALUATION_DETAIL>(t => t.PLAN_ID == entity.ID && t.CHARGE_USER_ID == userID && t.DEAL_STATUS == 0, new BaseFilter(AppContext.CurrentSession.OrgId));
                if (userCount > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            });
        }
        #endregion
        #region 任务负责人点击同意/不同意
        /// <summary>
        /// 任务负责人点击同意/不同意
        /// </summary>
        /// <param name="entity"><see cref="T_HM_EVALUATION_PLAN"/></param>
        /// <returns>true:>成功</returns>
        [HttpPost, Route("ChargeUserAgree")]
        public JsonActionResult<bool> ChargeUserAgree([FromBody] T_HM_EVALUATION_PLAN entity)
        {
            return SafeExecute(() =>
            {
                var orgId = AppContext.CurrentSession.OrgId;
                var userId = AppContext.CurrentSession.UserID;
                // Only CHECK_STATUS 1 means agreement. Every other value takes the rejection
                // branch.
                if (entity.CHECK_STATUS==1)
                {//同意
                    var model=GetEntity<T_HM_EVALUATION_PLAN>(entity.ID.ToString());
                    // A user holding both leader roles approves both opinions in one call.
                    if (model.GROUP_LEADER_ID == userId) model.GROUP_LEADER_OPINION = HMOpinionEnmu.Approved;
                    if (model.DEPUTY_GROUP_LEADER_ID == userId) model.DEPUTY_GROUP_LEADER_OPINION = HMOpinionEnmu.Approved;
                    // The plan completes only when both opinions are Approved. Every detail row is
                    // then marked handled and the approval record is created.
                    if (model.GROUP_LEADER_OPINION == HMOpinionEnmu.Approved&& model.DEPUTY_GROUP_LEADER_OPINION == HMOpinionEnmu.Approved){
                        var detailUsers = GetEntities<T_HM_EVALUATION_DETAIL>(t => t.PLAN_ID == entity.ID, new BaseFilter(orgId));
                        foreach (var item in detailUsers)
                        {
                            item.DEAL_STATUS = 1;
                            item.MODIFY_TIME = DateTime.Now;
                        }
                        model.STATUS = FOPreMeetingStatusEnum.STATUS_9;//计划审核已完成
                        // The approval code is the current local time to the second, giving 14
                        // digits.
                        model.APPROVECODE = DateTime.Now.ToString("yyyyMMddHHmmss");

                        // The approval record is inserted under flow code "HM043" for the current
                        // task. The callback stages only the plan's STATUS and the details'
                        // DEAL_STATUS and MODIFY_TIME columns.
                        MFlowPermitService.InsertApprove(model.APPROVECODE, "HM043", "", entity.ID, "HM042_SHOWPRINT", entity.TaskID, true, () => {
                            UpdateEntityNoCommit(model, "STATUS");
                            BantchUpdateEntityNoCommit(detailUsers, "DEAL_STATUS", "MODIFY_TIME");
                        });
                    }else{//需要修改通知内容，需要走组长
                        // Reached when only one opinion is Approved, for example after the deputy
                        // approves. A review notice goes to the group leader and the current task
                        // is finished. Only STATUS and DEPUTY_GROUP_LEADER_OPINION are written.
                        NotificationTaskService.SendAndFinishNotificationTask($"{model.EVALUATION_DATE.Year.ToString()}年度风险评价计划审核表", entity.ID, orgId, model.GROUP_LEADER_ID.Value, "", DateTime.Now, DateTime.Parse(DateTime.Now.AddDays(1).ToShortDateString() + " 23:59:59"), 0, "HM042_SHOWPRINT", entity.TaskID, () => {
                            UpdateEntityNoCommit(model, "STATUS", "DEPUTY_GROUP_LEADER_OPINION");
                        });
                    }
                }else{//不同意
                    // A rejection must carry a reason, because it is stored on the plan and shown
                    // to the drafter.
                    if (string.IsNullOrEmpty(entity.AUDIT_OPINION))
                    {
                        throw new Exception("驳回时,请填写审核意见!");
                    }
                    // The release user is loaded with the plan because that user's name is put on
                    // the revision notice.
                    var model = GetEntity<T_HM_EVALUATION_PLAN>(entity.ID.ToString(), "Nav_ReleaseUser");
                    // If the caller is the deputy, only the deputy's opinion is set, even when the
                    // caller is also group leader.
                    if (model.DEPUTY_GROUP_LEADER_ID == userId)
                    {//副组长不同意，终止流程
                        model.DEPUTY_GROUP_LEADER_OPINION = HMOpinionEnmu.Disapproved;
                    }else if (model.GROUP_LEADER_ID == userId)
                    {//组长不同意，终止流程
                        model.GROUP_LEADER_OPINION = HMOpinionEnmu.Disapproved;
                    }
                    model.AUDIT_OPINION= entity.AUDIT_OPINION;
                    // Status 11 returns the plan to its drafter. FullUpdate must then resubmit it,
                    // which resets both opinions.
                    model.STATUS = FOPreMeetingStatusEnum.STATUS_11;//被驳回到填写人
                    #region 制定计划编辑提醒任务（采用流程线已通过计划编辑提醒模板）
                    // The revision notice goes to the stored release user with the same
                    // end-of-next-day deadline, and the current task is finished. Its callback
                    // writes the two opinions, the audit opinion and the status.
                    NotificationTaskService.SendAndFinishNotificationTask($"{model.EVALUATION_DATE.Year.ToString()}年度风险评价计划-待修改",
                            entity.ID, orgId, model.RELEASE_USER_ID.Value, model.Nav_ReleaseUser.NAME, DateTime.Now, DateTime.Parse(DateTime.Now.AddDays(1).ToShortDateString() + " 23:59:59"), 0, "HM043", entity.TaskID, () => {
                                if (model != null) UpdateEntityNoCommit(model,
                                    "DEPUTY_GROUP_LEADER_OPINION", "GROUP_LEADER_OPINION","AUDIT_OPINION","STATUS");
                            });
                    #endregion
                }
                return true;
            });
        }
        #endregion
        #region 用户点签到
        /// <summary>
        /// 用户点签到
        /// </summary>
        /// <param name="entity"><see cref="T_HM_EVALUATION_PLAN"/></param>
        /// <returns>true:>成功</returns>
        [HttpPost, Route("UserSignin")]
        public JsonActionResult<bool> UserSignin([FromBody] T_HM_EVALUATION_PLAN entity)
        {
            return SafeExecute(() =>
            {
                var orgId = AppContext.CurrentSession.OrgId;
                var userId = AppContext.CurrentSession.UserID;
                // All detail rows of the plan are loaded, not just the caller's, because
                // completion depends on every row.
                var users = GetEntities<T_HM_EVALUATION_DETAIL>(t => t.PLAN_ID == entity.ID,new BaseFilter(orgId));
                // The caller's rows are marked handled in memory first. The count below then
                // already treats them as done.
                var userSign = users.Where(t=>t.CHARGE_USER_ID== userId);
                foreach (var item in userSign)
                {
                    item.DEAL_STATUS = 1;
                    item.MODIFY_TIME = DateTime.Now;
                }
                // Example: with three details where two are already handled and the caller owns
                // the third, the count is 0 and the plan completes. If the caller owned none, the
                // count stays 1.
                var uesrCount =users.Count(t => t.DEAL_STATUS == 0);
                if (uesrCount == 0)
                {
                    var model=GetEntity<T_HM_EVALUATION_PLAN>(entity.ID.ToString());
                    model.STATUS = FOPreMeetingStatusEnum.STATUS_9;//计划审核已完成
                    model.APPROVECODE = DateTime.Now.ToString("yyyyMMddHHmmss");

                    MFlowPermitService.InsertApprove(model.APPROVECODE, "HM043", "", entity.ID, "HM042_SHOWPRINT", entity.TaskID, true, () => {
                        UpdateEntityNoCommit(model, "STATUS");
                        BantchUpdateEntityNoCommit(users, "DEAL_STATUS", "MODIFY_TIME");
                    });

                }
                else
                {
                    // While others still have to sign, only the caller's task is finished. All
                    // loaded rows are written back, though only the caller's changed.
                    if (users != null)
                    {
                        NotificationTaskService.NotificationTaskFinish(entity.TaskID, () =>
                        BantchUpdateEntityNoCommit(users, "DEAL_STATUS", "MODIFY_TIME"));
                    }
                }
                return true;
            });
        }
        #endregion
        #region 流程入口
        [HttpGet, Route("PersonalApprove")]
        public JsonActionResult<bool> PersonalApprove(string id)
        {
            return SafeExecute(() =>
            {
                // The fixed path and the id are handed to the approve callback service, and its
                // boolean result is returned unchanged.
                return ApproveCallBackService.CallBack("HM/HMEvaluationPlan/PersonalApprove", id);
            });
        }
        #endregion
        #region 列表相关操作
        /// <summary>
        /// [风险评价计划]列表
        /// </summary>
        /// <param name="filter">筛选器</param>
        /// <returns>[风险评价计划]列表</returns>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_EVALUATION_PLAN>> Entities([FromBody]KeywordFilter filter)
        {
            // This and the following list actions only bind the request body. The querying,
            // sorting and paging are done by the base controller helpers.
            return WitEntities(filter: filter);
        }
        /// <summary>
        /// [风险评价计划]排序后的列表
        /// </summary>
        /// <param name="filter">筛选器</param>
        /// <returns>[风险评价计划]列表</returns>
        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_EVALUATION_PLAN>> OrderEntities([FromBody]KeywordFilter filter)
        {
            return WitOrderEntities(filter: filter);
        }
        /// <summary>
        /// [风险评价计划]分页列表
        /// </summary>
        /// <param name="pageFilter">筛选器</param>
        /// <returns>[风险评价计划]分页列表</returns>
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_HM_EVALUATION_PLAN> Paged([FromBody]KeywordPageFilter pageFilter)
        {
            return WitPaged(pageFilter: pageFilter);
        }
        /// <summary>
        /// [风险评价计划]排序后的分页列表
        /// </summary>
        /// <param name="pageFilter">筛选器</param>
        /// <returns>[风险评价计划]分页列表</returns>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_HM_EVALUATION_PLAN> OrderPaged([FromBody]KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(pageFilter: pageFilter);
        }
        /// <summary>
        /// 删除[风险评价计划]
        /// </summary>
        /// <param name="id">[风险评价计划]ID</param>
        /// <returns>删除[风险评价计划]</returns>
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // The id comes from the query string of a GET request and is passed unchanged to the
            // base delete helper.
            return WitRealDelete(id: id);
        }
        /// <summary>
        /// 编辑[风险评价计划]
        /// </summary>
        /// <param name="entity"><see cref="T_HM_EVALUATION_PLAN"/></param>
        /// <returns>编辑[风险评价计划]</returns>
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody]T_HM_EVALUATION_PLAN entity)
        {
            return WitUpdate(entity: entity);
        }
        /// <summary>
        /// 批量编辑
        /// </summary>
        /// <param name="entity">更新模型</param>
        /// <returns>批量编辑</returns>
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody]NORNEZA.BaseData.Domain.ApiModel.PF.BatchUpdateModel<T_HM_EVALUATION_PLAN> entity)
        {
            // Only the Data list of the batch model reaches the base update helper. Any other
            // fields on the model are ignored.
            return WitBantchUpdate(entities: entity.Data);
        }
        /// <summary>
        /// 批量删除[风险评价计划]
        /// </summary>
        /// <param name="ids">[风险评价计划]ID集合，英文逗号相连</param>
        /// <returns>批量删除[风险评价计划]</returns>
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return WitRealBatchDelete(ids: ids);
        }
        /// <summary>
        /// 查找[风险评价计划]
        /// </summary>
        /// <param name="filter">筛选器</param>
        /// <returns>[风险评价计划]</returns>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_HM_EVALUATION_PLAN> Get([FromBody]KeywordFilter filter)
        {
            // Returns the single plan that the base helper finds for the filter, with no workflow
            // checks.
            return WitEntity(filter: filter);
        }
        #endregion
    }
}
