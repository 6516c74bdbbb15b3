/*
 * Saves and reads annual training plans, which hold monthly detail items, each with training
 * content points, plus target departments and files. FullUpdate checks the plan is still editable
 * and strips child collections from the incoming graph. It saves the plan and children one table
 * at a time inside the callback passed to MFlowPermitService.InsertApprove. With the
 * "SaveAndNotify" option it also archives the plan and creates a training notice and task for each
 * unsent item of the current month. Get reloads the items separately, limited to the caller's
 * departments once the plan has left Draft, unless the caller is in the safety department.
 */
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.SE;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.BaseData.Domain.Entities.FM;
using System.Collections.Generic;
using NORNEZA.MS.Domain.Entities.SC;
using System;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Enums;
using System.Linq;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.BaseData.Domain.IServices.FM;

namespace NORNEZA.SC.WebApi.Controllers.Api.SE
{
    /// <summary>
    /// 年度培训计划
    /// </summary>
    [Route("api/SE/SEYearTrainPlan")]
    public class SEYearTrainPlanController : AuthorizeApiController<T_SE_YEAR_TRAIN_PLAN>
    {
        private IFMNotificationTaskService NotificationTaskService { get; set; }
        private IFMFlowPermitService MFlowPermitService { get; set; }

        private IPFApproveCallBackService ApproveCallBackService { get; set; }
        private IFMDepartmentService DepartmentService { get; set; }
        /// <summary>
        /// The four services come in through the constructor and are kept for the actions below.
        /// </summary>
        public SEYearTrainPlanController(IFMNotificationTaskService notificationTaskService,
            IFMFlowPermitService mFlowPermitService,
            IPFApproveCallBackService approveCallBackService,
            IFMDepartmentService departmentService)
        {
            NotificationTaskService = notificationTaskService;
            MFlowPermitService = mFlowPermitService;
            ApproveCallBackService = approveCallBackService;
            DepartmentService = departmentService;
        }

        /// <summary>
        /// 保存数据包括树形孩子节点
        /// </summary>
        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_SE_YEAR_TRAIN_PLAN entity)
        {
            // SafeExecute wraps the body so that a thrown Exception, such as the status checks
            // below, reaches the caller through the JsonActionResult.
            return SafeExecute(() =>
            {
                // Both the posted status and the stored status must be Draft or Approving, so a
                // client cannot revive an archived plan by posting an old status.
                if (entity.STATUS != PFStandardStatus.Draft && entity.STATUS != PFStandardStatus.Approving) throw new Exception("当前状态数据不可编辑");
                var storedPlan = GetEntity<T_SE_YEAR_TRAIN_PLAN>(t => t.ID == entity.ID);
                // A null storedPlan means a new plan, which passes this check.
                if (storedPlan != null && storedPlan.STATUS != PFStandardStatus.Draft && storedPlan.STATUS != PFStandardStatus.Approving) throw new Exception("当前状态数据不可编辑");

                // References to the child collections are taken now because the entity's
                // navigation properties are cleared before saving.
                var sendDepartMent = entity.Nav_YearTrainPlanDepartment;
                var Nav_YearTrainPlanDetail = entity.Nav_YearTrainPlanDetail;
                var planContents = new List<T_SE_YEAR_TRAIN_PLAN_CONTENT>();
                var files = entity.Nav_Files;

                // finishTask and isCallback are set only on the SaveAndNotify path and are then
                // passed on to the save and to InsertApprove.
                T_FM_NOTIFICATION_TASK finishTask = null;
                var isCallback = false;

                //培训通知单
                var trainNotifys = new List<T_SE_TRAIN_NOTIFY>();
                var trainNotifyContents = new List<T_SE_TRAIN_NOTIFY_CONTENT_REL>();

                //任务集合
                List<T_FM_NOTIFICATION_TASK> sendNotices = null;

                #region 保存并发送，发消息给制定培训负责人进行新建

                // Publishing takes only items whose MOON equals the current month and whose SEND
                // is 0. For example, in March only March items not yet sent get notices.
                if (entity.PUBLISH != null && entity.PUBLISH.Equals("SaveAndNotify"))
                {
                    //获取本月未发送的数据
                    var details = Nav_YearTrainPlanDetail.Where(t => t.MOON == DateTime.Now.Month && t.SEND == 0);
                    if (details.Any())
                    {
                        var taskUserIds = new List<Guid>();
                        var noticeContent = new List<string>();
                        var TaskTablePKstr = new List<Guid>();
                        var UserNames = new List<string>();
                        // Each matching item gets SEND = 1, so a second publish in the same month
                        // skips it and creates no duplicate notice.
                        foreach (var x in details)
                        {
                            x.SEND = 1;

                            // The notice copies the item's responsibility user as both launcher
                            // and recorder. CHECK_TYPE_ID must hold a value for the cast to
                            // succeed.
                            var trainNotify = new T_SE_TRAIN_NOTIFY
                            {
                                ID = Guid.NewGuid(),
                                LAUNCH_TIME = DateTime.Now,//创建时间
                                LAUNCH_DEPARTMENT_ID = x.RESPONSIBILITY_DEP_ID,
                                LAUNCH_USER_ID = x.RESPONSIBILITY_USER_ID,
                                RECORD_USER_ID = x.RESPONSIBILITY_USER_ID,
                                NAME = x.NAME,
                                TRAIN_TYPE = x.TYPE_ID,
                                LEVEL = x.LEVEL,
                                TRAIN_ADDR = x.ADDRESS,
                                TRAIN_TEACHER = x.TEACHER,
                                TRAIN_MODEL = x.TRAIN_MODEL,
                                CHECK_TYPE_ID = (Guid)x.CHECK_TYPE_ID,
                                STATUS = SETrainNotifyStatus.CREATE,//状态创建
                                ORG_ID = entity.ORG_ID,
                                CODE = DateTime.Now.ToString("yyyyMMddHHmmss"),
                            };
                            // Each content point becomes a relation row keyed to the new notice
                            // ID; a content with a null CONTENT_ID fails on .Value.
                            x.Nav_YearTrainPlanContent.ForEach(content =>
                            {
                                var trainNotifyContent = new T_SE_TRAIN_NOTIFY_CONTENT_REL
                                {
                                    ID = Guid.NewGuid(),
                                    ORG_ID = entity.ORG_ID,
                                    POINT_ID = content.CONTENT_ID.Value,
                                    NOTIFY_ID = trainNotify.ID,
                                };
                                trainNotifyContents.Add(trainNotifyContent);
                            });
                            // The four lists added here grow by one entry per item in the same
                            // order, so index i in each one describes the same task;
                            // InsertUserNoticeTaskModels receives them side by side.
                            noticeContent.Add("制定培训通知-" + x.NAME);//添加任务标题
                            TaskTablePKstr.Add(trainNotify.ID);//添加TaskTablePK
                            taskUserIds.Add((Guid)x.RESPONSIBILITY_USER_ID);//添加被任务通知员工
                            UserNames.Add("");//添加任务描述
                            trainNotifys.Add(trainNotify);
                        }
                        // The tasks use code "SE014", start now and end one day later; they are
                        // only built here and are added to the store inside the save callback.
                        sendNotices = NotificationTaskService.InsertUserNoticeTaskModels(noticeContent, TaskTablePKstr,
                                entity.ORG_ID, taskUserIds, UserNames,
                                DateTime.Now, DateTime.Now.AddDays(1), 0, "SE014");
                    }

                    // isCallback is true only when publishing, and it goes to InsertApprove
                    // alongside the status change to Archived.
                    isCallback = true;
                    entity.STATUS = PFStandardStatus.Archived;//已审核生效

                    // An empty TaskID means the plan was not opened from a task, so there is no
                    // task to mark finished.
                    if (entity.TaskID != Guid.Empty)
                    {
                        finishTask = NotificationTaskService.GetTaskFinishModel(entity.TaskID, "SE011_SHOWPRINT");
                    }
                }

                #endregion

                //只处理需要的数据，不需要存储的树形孩子去除
                sendDepartMent.ForEach(dep => { dep.Nav_Department = null; });
                // Contents are moved out of their items into one flat list so the items can be
                // saved without their child graph; the contents are saved by themselves
                // afterwards.
                Nav_YearTrainPlanDetail.ForEach(detail =>
                {
                    if (detail.Nav_YearTrainPlanContent != null)
                    {
                        planContents.AddRange(detail.Nav_YearTrainPlanContent);
                        detail.Nav_YearTrainPlanContent = null;
                    }
                });

                // Clearing the navigations keeps UpdateEntityNoCommit to the plan row alone, since
                // every child set has its own save call in the callback.
                entity.Nav_YearTrainPlanDepartment = null;
                entity.Nav_YearTrainPlanDetail = null;
                entity.Nav_Files = null;
                // Every write happens inside this callback, and all of them are NoCommit calls.
                MFlowPermitService.InsertApprove(DateTime.Now.ToString("yyyyMMddHHmmss"), "SE012", "", entity.ID, "SE011_SHOWPRINT", entity.TaskID, isCallback,
                      () =>
                      {
                          UpdateEntityNoCommit<T_SE_YEAR_TRAIN_PLAN>(entity);

                          // Each collection is saved only when it has entries, so an empty list
                          // writes nothing.
                          if (files != null && files.Any()) BantchSaveEntityNoCommit(files);
                          if (finishTask != null) UpdateEntityNoCommit(finishTask);
                          if (sendDepartMent != null && sendDepartMent.Any()) BantchSaveEntityNoCommit(sendDepartMent);
                          if (planContents != null && planContents.Any()) BantchSaveEntityNoCommit(planContents);
                          if (Nav_YearTrainPlanDetail != null && Nav_YearTrainPlanDetail.Any()) BantchSaveEntityNoCommit(Nav_YearTrainPlanDetail);
                          if (trainNotifys != null && trainNotifys.Any()) BantchAddEntityNoCommit(trainNotifys);
                          // sendNotices stays null unless some current-month item was unsent, so
                          // this guard alone skips it.
                          if (sendNotices != null) BantchAddEntityNoCommit(sendNotices);
                          if (trainNotifyContents != null && trainNotifyContents.Any()) BantchAddEntityNoCommit(trainNotifyContents);
                      });

                return true;

            });
        }

        /// <summary>
        /// Approval callback endpoint; it forwards its own route key and the record id to
        /// ApproveCallBackService.CallBack and returns that call's result.
        /// </summary>
        [HttpGet]
        [Route("yearTrainPlanAgree")]
        public JsonActionResult<bool> yearTrainPlanAgree(string id)
        {
            return SafeExecute(() =>
            {
                return ApproveCallBackService.CallBack("SE/SEYearTrainPlan/yearTrainPlanAgree", id);
            });
        }

        /// <summary>
        /// 返回对象
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_SE_YEAR_TRAIN_PLAN> Get([FromBody] KeywordFilter filter)
        {
            // The plan is loaded with its files only; its items are queried separately below so
            // their filter and includes can differ.
            var result = WitEntity(null, filter, "Nav_Files");  //根据ID 查找的时候 就会带文件信息

            // The include list brings each item's type, check type, responsible department and
            // user, and its content points with their test points.
            var eFilter = new BaseFilter(NORNEZA.Infrastructure.Api.AppContext.CurrentSession.OrgId);
            eFilter.Include = new List<string> { "Nav_TrainTypeEnum", "Nav_YearTrainPlanContent.Nav_TestEnumPoint", "Nav_TrainCheckTypeEnum", "Nav_ResponsibilityDep", "Nav_ResponsibilityUser" };

            List<T_SE_YEAR_TRAIN_PLAN_DETAIL> details = null;
            // The department is compared with the department of the user whose approve role is
            // "安环部负责人"; if no such user exists, SCTeamDepID is null and no caller matches it.
            var myDepID = NORNEZA.Infrastructure.Api.AppContext.CurrentSession.DepartmentID.Value;
            // The safety department is taken from the user holding the "安环部负责人" approve role.
            var SCTeamDepID = GetEntity<T_FM_USER>(x => x.Nav_ApproveRole.NAME == "安环部负责人")?.DEPARTMENT_ID;

            // Drafts show all items to everyone; after Draft, callers outside the safety
            // department see only items whose responsible department is in deps.
            if (result.Data.STATUS > PFStandardStatus.Draft && myDepID != SCTeamDepID)
            {
                var deps = new List<Guid>();
                // GetDepartmentIds fills deps through the ref argument, starting from the caller's
                // department.
                DepartmentService.GetDepartmentIds(filter.GetOrgId(), new List<Guid> { Guid.Parse(NORNEZA.Infrastructure.Api.AppContext.CurrentSession.DepartmentId) }, ref deps);
                // The caller's own department is added as well, so items assigned directly to it
                // are shown.
                deps.Add(Guid.Parse(NORNEZA.Infrastructure.Api.AppContext.CurrentSession.DepartmentId));
                // The cast throws for an item with no responsible department.
                details = GetEntities<T_SE_YEAR_TRAIN_PLAN_DETAIL>(t => t.YEAR_TRAIN_PLAN_ID == result.Data.ID && t.IS_DELETED == false && deps.Contains((Guid)t.RESPONSIBILITY_DEP_ID), eFilter).ToList();
            }
            else
            {
                // Soft-deleted items are left out on both branches.
                details = GetEntities<T_SE_YEAR_TRAIN_PLAN_DETAIL>(t => t.YEAR_TRAIN_PLAN_ID == result.Data.ID && t.IS_DELETED == false, eFilter).ToList();
            }

            // The filtered items replace whatever the plan load returned, so a caller can receive
            // a plan with only some of its items.
            result.Data.Nav_YearTrainPlanDetail = details;

            return result;
        }
    }
}
