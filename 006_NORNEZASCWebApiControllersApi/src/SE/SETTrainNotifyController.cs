/*
 * Web API endpoints for training notices: editing and publishing a notice, recording each
 * participant's reply, listing notices and loading one notice with its records. FullUpdate takes
 * the notice with its content, participant and file lists, checks them, and when PUBLISH is
 * "SaveAndNotify" it fills in participant details and builds confirmation tasks for everyone
 * except the launcher. AttendStatus and overTimeSign update the caller's participant rows and
 * finish the request's task; AttendStatus can also move the notice's status on. Each write path
 * stages its changes with NoCommit helpers inside one UnifiedCommit block.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.MS.Domain.Entities.SE;
using NORNEZA.Utility;
using Autofac;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using NORNEZA.MS.Domain.Enums;
using System.Linq.Expressions;
#nullable disable
namespace NORNEZA.SC.WebApi.Controllers.Api.SE
{
    /// <summary>
    /// Bound to api/SE/SETrainNotify; SafeExecute, GetEntity, GetEntities, UnifiedCommit and the
    /// NoCommit helpers used below are inherited from the authorized API base typed to
    /// T_SE_TRAIN_NOTIFY.
    /// </summary>
    [Route("api/SE/SETrainNotify")]
    public class SETTrainNotifyController : AuthorizeApiController<T_SE_TRAIN_NOTIFY>
    {
        /// <summary>
        /// Builds the confirmation tasks sent on publish and the finish models that close an
        /// existing task.
        /// </summary>
        private IFMNotificationTaskService NotificationTaskService { get; set; }

        public SETTrainNotifyController(IFMNotificationTaskService notificationTaskService)
        {
            NotificationTaskService = notificationTaskService;
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_SE_TRAIN_NOTIFY entity)
        {
            // Every check below throws before UnifiedCommit runs, so a rejected request stages and
            // writes nothing.
            return SafeExecute(() =>
            {
                if (entity == null)
                {
                    throw new Exception("请注意培训时长不能为小数");
                }
                // Only statuses ordered before NotAttend can be edited; publishing sets NotAttend
                // at 119, so a published notice is locked here.
                if (!(entity.STATUS < SETrainNotifyStatus.NotAttend))
                {
                    throw new Exception("通知发送，不可更改");
                }
                // The child lists are held in locals because the entity's navigation properties
                // are set to null before the header is saved.
                var Nav_TrainContentList = entity.Nav_TrainContentList;
                if (Nav_TrainContentList.Count() == 0)
                {
                    throw new Exception("请选择培训内容");
                }
                // Rows with an empty USER_ID are dropped; the Where keeps the original list
                // instance, so it still enumerates after entity.Nav_TrainUserList is nulled at
                // 155.
                var Nav_TrainUserList = entity.Nav_TrainUserList.Where(t => t.USER_ID != Guid.Empty);
                var Nav_Files = entity.Nav_Files;
                // 提醒任务
                List<T_FM_NOTIFICATION_TASK> sendNoticeTask = null;
                T_FM_NOTIFICATION_TASK finishNoticeTask = null;
                foreach (var item in Nav_TrainContentList)
                {
                    // Each content row is saved without its linked point object.
                    item.Nav_Point = null;
                }
                if (!entity.LAUNCH_TIME.HasValue) entity.LAUNCH_TIME = DateTime.Now;
                // A missing code defaults to the current time as a 14-digit yyyyMMddHHmmss string.
                if (entity.CODE == null) entity.CODE = DateTime.Now.ToString("yyyyMMddHHmmss");
                if (!entity.LAUNCH_USER_ID.HasValue) entity.LAUNCH_USER_ID = AppContext.CurrentSession.UserID;
                // Depends on LAUNCH_USER_ID, which the line above guarantees is set, since the
                // department comes from the launching user's record.
                if (!entity.LAUNCH_DEPARTMENT_ID.HasValue) entity.LAUNCH_DEPARTMENT_ID = GetEntity<T_FM_USER>(entity.LAUNCH_USER_ID.ToString()).DEPARTMENT_ID;
                // Duplicates are checked only among rows that are not soft-deleted: users A, A
                // (deleted), B pass, while A, A, B reports A.
                var Nav_TrainUserListActivce = Nav_TrainUserList.Where(t => !t.IS_DELETED);
                // 校验是否有重复Id
                var hasDuplicates = Nav_TrainUserListActivce
                 .GroupBy(x => x.USER_ID)
                 .Where(g => g.Count() > 1)
                 .Select(g => g.Key)
                 .ToList();
                if (hasDuplicates.Any())
                {
                    // Loads only the NAME column of the duplicated users, which are joined with
                    // commas into the error message.
                    var filter = new BaseFilter(entity.ORG_ID);
                    filter.SelectField = new List<string>
                    {
                        "NAME"
                    };
                    string names = string.Join(",", GetEntities<T_FM_USER>(t => hasDuplicates.Contains(t.ID), filter).Select(t => t.NAME));
                    throw new Exception("人员:" + names + " 重复!");
                }
                //如果是保存并通知
                if (entity.PUBLISH != null && entity.PUBLISH.Equals("SaveAndNotify"))
                {
                    //发布时才会记录 通知时间、发布日期
                    entity.LAUNCH_TIME = DateTime.Now;
                    // Counts active participants flagged for transfer training; such flags are
                    // rejected unless CREATE_NOTIFY_RECORD is set.
                    int transferTraining = Nav_TrainUserList.Count(t => !t.IS_DELETED && t.TRANSFER_TRAINING);
                    if (!entity.CREATE_NOTIFY_RECORD && transferTraining > 0)
                    {
                        throw new Exception("未触发培训记录不能转训!");
                    }
                    if (entity.CREATE_NOTIFY_RECORD && !entity.RECORD_USER_ID.HasValue)
                    {
                        throw new Exception("触发培训记录请选择记录人!");
                    }
                    // Runs only when both times are present; an end equal to the start is also
                    // rejected.
                    if (entity.TRAIN_END_TIME <= entity.TRAIN_START_TIME && entity.TRAIN_END_TIME.HasValue && entity.TRAIN_START_TIME.HasValue)
                    {
                        throw new Exception("培训结束时间需大于培训开始时间");
                    }
                    //校验培训内容
                    if (Nav_TrainContentList == null)
                    {
                        throw new Exception("培训内容不可为空!");
                    }
                    //校验培训人员
                    if (Nav_TrainUserList == null || Nav_TrainUserList.Where(t => !t.IS_DELETED).Count() == 0)
                    {
                        throw new Exception("培训人员不可为空!");
                    }
                    // A zero duration is rejected.
                    if (entity.HOURS == 0)
                    {
                        throw new Exception("培训时长不能为0!");
                    }
                    // Publishing moves the notice to NotAttend, which also blocks later FullUpdate
                    // calls through the check at 48.
                    entity.STATUS = SETrainNotifyStatus.NotAttend;

                    List<string> userNameList = new();
                    // The launcher is excluded here, so they get no confirmation task; sendUserAll
                    // keeps everyone for the lookup of details.
                    List<Guid> userIdList = Nav_TrainUserList.Where(t => !t.IS_DELETED && t.USER_ID != entity.LAUNCH_USER_ID).Select(t => t.USER_ID).ToList();
                    List<Guid> sendUserAll = Nav_TrainUserList.Where(t => !t.IS_DELETED).Select(t => t.USER_ID).ToList();
                    
                    var userFilter = new BaseFilter(entity.ORG_ID);
                    userFilter.Include = new List<string>
                    {
                        "Nav_Person.Nav_Post",
                        "Nav_Department"
                    };
                    // A single query loads every active participant's user together with
                    // department and post, and the loops below search that result.
                    IEnumerable<T_FM_USER> users = GetEntities<T_FM_USER>(t => sendUserAll.Contains(t.ID), userFilter);
                    foreach (var user in Nav_TrainUserList.Where(t => !t.IS_DELETED))
                    {
                        // Copies the department and post names onto each active participant row so
                        // they are saved with the row.
                        user.DEPARTMENT_NAME = users.FirstOrDefault(t => t.ID == user.USER_ID).Nav_Department.NAME;
                        user.POST_NAME = users.FirstOrDefault(t => t.ID == user.USER_ID).Nav_Person.Nav_Post.NAME;
                    }
                    // Names are added in userIdList order, so the two lists passed to the task
                    // service stay parallel: index i of each refers to the same user.
                    foreach (var user in userIdList)
                    {
                        userNameList.Add(users.FirstOrDefault(t => t.ID == user).NAME);
                    }
                    // The launcher, who receives no task, is marked IS_LEAVE Yes directly.
                    var mySelf = Nav_TrainUserList.FirstOrDefault(t => t.USER_ID == entity.LAUNCH_USER_ID);
                    if (mySelf is not null)
                    {
                        mySelf.IS_LEAVE = SETrainYesNoEnum.Yes;
                    }
                    // Tasks start now and fall due one day later, titled with the notice name and
                    // tied to the SE013_SHOWPRINT form.
                    sendNoticeTask = NotificationTaskService.InsertUserNoticeTaskModels("培训通知-" + entity.NAME + "-确认", entity.ID, entity.ORG_ID, userIdList, userNameList, DateTime.Now, DateTime.Now.AddDays(1), 0, "SE013_SHOWPRINT");

                    // When the request carries a task id, that task's finish model is loaded and
                    // written in the same commit.
                    if (entity.TaskID != Guid.Empty)
                    {
                        finishNoticeTask = NotificationTaskService.GetTaskFinishModel(entity.TaskID, "SE013_SHOWPRINT");
                    }
                }
                //清空附表
                entity.Nav_Files = null;
                // With the navigations cleared, UpdateEntityNoCommit receives only the header, and
                // the held child lists are saved by the batch calls that follow.
                entity.Nav_TrainUserList = null;
                entity.Nav_TrainContentList = null;
                // The header, child lists, new tasks and finished task are all staged in this one
                // UnifiedCommit block.
                UnifiedCommit(() =>
                {
                    UpdateEntityNoCommit(entity);
                    if (Nav_TrainContentList != null && Nav_TrainContentList.Any()) BantchSaveEntityNoCommit(Nav_TrainContentList);
                    if (Nav_TrainUserList != null && Nav_TrainUserList.Any()) BantchSaveEntityNoCommit(Nav_TrainUserList);
                    if (Nav_Files != null && Nav_Files.Any()) BantchSaveEntityNoCommit(Nav_Files);
                    // New confirmation tasks are added, while the child rows go through the batch
                    // save helper.
                    if (sendNoticeTask != null && sendNoticeTask.Any()) BantchAddEntityNoCommit(sendNoticeTask);
                    if (finishNoticeTask != null) UpdateEntityNoCommit(finishNoticeTask);

                });
                return true;
            });
        }

        /// <summary>
        /// 更改状态
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("TrainPersonStatus")]
        public JsonActionResult<bool> AttendStatus([FromBody] T_SE_TRAIN_NOTIFY_PERSONS entity)
        {
            return SafeExecute(() =>
            {
                Guid? orgId = AppContext.CurrentSession.OrgId;
                T_FM_NOTIFICATION_TASK finishTask = null;
                T_SE_TRAIN_NOTIFY model = null;
                // Loads every participant row of the notice in the session's organization;
                // updateUsers narrows these to the request's user.
                IEnumerable<T_SE_TRAIN_NOTIFY_PERSONS> allUsers = GetEntities<T_SE_TRAIN_NOTIFY_PERSONS>(t => t.NOTIFY_ID == entity.NOTIFY_ID, new BaseFilter(orgId));
                IEnumerable<T_SE_TRAIN_NOTIFY_PERSONS> updateUsers = allUsers.Where(t => t.USER_ID == entity.USER_ID);
                // Every row of that user gets the submitted IS_LEAVE and LEAVE_REASON.
                foreach (var item in updateUsers)
                {
                    item.IS_LEAVE = entity.IS_LEAVE;
                    item.LEAVE_REASON = entity.LEAVE_REASON;
                    item.MODIFY_TIME = DateTime.Now;
                }
                // Finishes the task named by the request's TaskID, passing an empty form code.
                finishTask = NotificationTaskService.GetTaskFinishModel(entity.TaskID, "");
                // When no loaded row has IS_LEAVE No, the notice advances: with
                // CREATE_NOTIFY_RECORD set and status NotAttend it becomes NotRecord; without
                // CREATE_NOTIFY_RECORD it becomes NotNeeded.
                int count = allUsers.Count(t => t.IS_LEAVE == SETrainYesNoEnum.No);
                if (count == 0)
                {
                    model = GetEntity<T_SE_TRAIN_NOTIFY>(entity.NOTIFY_ID);
                    if (model.CREATE_NOTIFY_RECORD && model.STATUS != SETrainNotifyStatus.NotNeeded)
                    {
                        model.STATUS = SETrainNotifyStatus.NotRecord;
                    }
                    else
                    {
                        model.STATUS = SETrainNotifyStatus.NotNeeded;
                    }
                    model.MODIFY_TIME = DateTime.Now;
                }
                UnifiedCommit(() =>
                {
                    // Only the three listed participant columns and the notice's STATUS and
                    // MODIFY_TIME are written.
                    if (updateUsers != null) BantchUpdateEntityNoCommit(updateUsers, new string[] { "IS_LEAVE", "LEAVE_REASON", "MODIFY_TIME" });
                    if (model is not null) UpdateEntityNoCommit(model, new string[] { "STATUS", "MODIFY_TIME" });
                    if (finishTask is not null) UpdateEntityNoCommit(finishTask);
                });
                return true;
            });
        }

        /// <summary>
        /// 更改状态
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("overTimeSign")]
        public JsonActionResult<bool> overTimeSign([FromBody] T_SE_TRAIN_NOTIFY_PERSONS entity)
        {
            return SafeExecute(() =>
            {
                Guid? orgId = AppContext.CurrentSession.OrgId;
                T_FM_NOTIFICATION_TASK finishTask = null;
                IEnumerable<T_SE_TRAIN_NOTIFY_PERSONS> allUsers = GetEntities<T_SE_TRAIN_NOTIFY_PERSONS>(t => t.NOTIFY_ID == entity.NOTIFY_ID, new BaseFilter(orgId));
                IEnumerable<T_SE_TRAIN_NOTIFY_PERSONS> updateUsers = allUsers.Where(t => t.USER_ID == entity.USER_ID);
                // Unlike AttendStatus, this ignores the submitted IS_LEAVE, always sets Yes and
                // never changes the notice's status.
                foreach (var item in updateUsers)
                {
                    item.IS_LEAVE = SETrainYesNoEnum.Yes;
                    item.MODIFY_TIME = DateTime.Now;
                }
                // As in AttendStatus, the task named by TaskID is finished with an empty form
                // code.
                finishTask = NotificationTaskService.GetTaskFinishModel(entity.TaskID, "");
                UnifiedCommit(() =>
                {
                    if (updateUsers != null) BantchUpdateEntityNoCommit(updateUsers, new string[] { "IS_LEAVE", "LEAVE_REASON", "MODIFY_TIME" });
                    if (finishTask is not null) UpdateEntityNoCommit(finishTask);
                });
                return true;
            });
        }

        /// <summary>
        /// 培训人员分页
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_SE_TRAIN_NOTIFY> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Lists only notices whose ORIGINAL_NOTIFY_ID is set, that is, notices that point back
            // to an original notice.
            return WitOrderPaged(t => t.ORIGINAL_NOTIFY_ID != null, pageFilter);
        }

        /// <summary>
        /// 根据id查询通知详情
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<notifyData> Get([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                List<Guid> notifys = new List<Guid>();

                notifyData result = new notifyData();
                // Parameter1 holds the notice id; the include paths load launcher, types, content
                // points, participants with department and post, and attached files.
                result.mainNotify = GetEntity<T_SE_TRAIN_NOTIFY>(filter.Parameter1, new string[] { "Nav_LaunchDepartment", "Nav_LaunchUser", "Nav_TrainType", "Nav_TrainCheckType", "Nav_TrainContentList", "Nav_TrainContentList.Nav_Point", "Nav_TrainUserList", "Nav_TrainUserList.Nav_User", "Nav_TrainUserList.Nav_User.Nav_Department", "Nav_TrainUserList.Nav_User.Nav_Person.Nav_Post", "Nav_Files.Nav_ImgFile.Nav_File" });
                // Finds notices whose ORIGINAL_NOTIFY_ID equals the requested id.
                IEnumerable<T_SE_TRAIN_NOTIFY> subNotifys = GetEntities<T_SE_TRAIN_NOTIFY>(t => t.ORIGINAL_NOTIFY_ID == Guid.Parse(filter.Parameter1), new BaseFilter(filter.GetOrgId()));
                // The id list holds the main notice first, then its sub notices; for main M with
                // subs S1 and S2 it is M, S1, S2.
                notifys.Add(result.mainNotify.ID);
                foreach (var item in subNotifys)
                {
                    notifys.Add(item.ID);
                }
                BaseFilter newFilter = new BaseFilter(filter.GetOrgId());
                newFilter.Include = new List<string> {
                    "Nav_Notify.Nav_LaunchDepartment"
                    , "Nav_Users.Nav_User.Nav_UserSignFiles.Nav_ImgFile.Nav_File"
                    , "Nav_Papers"
                    , "Nav_Files"
                };
                // Returns training records whose NOTIFY_ID is any id in that list, with their
                // participants' signature files, papers and files.
                List<T_SE_TRAIN_RECORD> records = GetEntities<T_SE_TRAIN_RECORD>(t => notifys.Contains(t.NOTIFY_ID), newFilter).ToList();
                result.subRecords = records;
                return result;
            });
        }

        /// <summary>
        /// Response of Get: the requested notice in full, and the records of it and of its sub
        /// notices.
        /// </summary>
        public class notifyData
        {
            public T_SE_TRAIN_NOTIFY mainNotify { get; set; }
            public List<T_SE_TRAIN_RECORD> subRecords { get; set; }
        }
    }
}
