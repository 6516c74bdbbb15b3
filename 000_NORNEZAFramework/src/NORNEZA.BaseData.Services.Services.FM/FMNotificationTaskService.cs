/*
 * Builds and saves notification to-dos (T_FM_NOTIFICATION_TASK). Every model overload funnels into
 * one InsertUserNoticeTaskModel, which creates an unsaved record in the not-handled status. The
 * Send methods stage records, run the caller's action and commit once. The Finish methods load an
 * existing to-do, stamp the time and a completed status, and stage the update. Deadline overloads
 * fall back to 23:59:59 of the day after the start.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.Infrastructure.Api;
using AppContext = NORNEZA.Infrastructure.Api.AppContext;
using NORNEZA.BaseData.Domain.Enums;

namespace NORNEZA.BaseData.Services.Services.FM
{
    /// <summary>
    /// 通知任务服务：待办（T_FM_NOTIFICATION_TASK）的生成与保存
    /// </summary>
    public class FMNotificationTaskService : DomainServiceBase, IFMNotificationTaskService
    {
        private readonly ICommonService commonService;

        public FMNotificationTaskService(ICommonService commonService)
        {
            this.commonService = commonService;
        }

        /// <summary>
        /// Duplicate user IDs are removed so each user gets one to-do. Names are matched by ID and
        /// are null for unknown users. The action runs after the models are built but before they
        /// are staged, and its staged changes share the same commit.
        /// </summary>
        public void SendNotificationTask(string title, Guid sourceDataId, Guid? orgId, List<Guid> userIds, DateTime startTime, DateTime endTime, int noticeType, string sourceFormCode, Action action)
        {
            var ids = (userIds ?? new List<Guid>()).Distinct().ToList();
            var users = commonService.GetEntities<T_FM_USER>(t => ids.Contains(t.ID), null, false).ToList();
            var names = ids.Select(id => users.FirstOrDefault(u => u.ID == id)?.NAME).ToList();
            var tasks = InsertUserNoticeTaskModels(title, sourceDataId, orgId, ids, names, startTime, endTime, noticeType, sourceFormCode);
            action?.Invoke();
            foreach (var task in tasks)
                commonService.AddEntityNoCommit(task);
            commonService.Commit();
        }

        /// <summary>
        /// Always uses notice type 1 and stores workflowTodo as the source form code.
        /// </summary>
        public T_FM_NOTIFICATION_TASK InsertUserNoticeTaskModel(string title, Guid sourceDataId, Guid? orgId, Guid userId, string userName, DateTime startTime, DateTime endTime, string workflowTodo)
            => InsertUserNoticeTaskModel(title, sourceDataId, orgId, userId, userName, startTime, endTime, 1, workflowTodo);

        public T_FM_NOTIFICATION_TASK InsertUserNoticeTaskModel(string title, Guid sourceDataId, Guid? orgId, Guid userId, string userName, DateTime startTime, DateTime endTime, int noticeType, string sourceFormCode = null)
        {
            return new T_FM_NOTIFICATION_TASK
            {
                ID = Guid.NewGuid(),
                ORG_ID = orgId,
                NOTICE_TITLE = title,
                NOTICE_TYPE = noticeType,
                NOTICE_STATUS = (int)FMNoticeStatusEnum.未办理,
                SOURCE_DATA_ID = sourceDataId,
                SOURCE_FORMCODE = sourceFormCode,
                USER_ID = userId,
                USER_NAME = userName,
                TASK_STARTDT = startTime,
                TASK_ENDDT = endTime,
            };
        }

        public List<T_FM_NOTIFICATION_TASK> InsertUserNoticeTaskModels(string title, Guid sourceDataId, Guid? orgId, List<Guid> userIds, List<string> userNames, DateTime startTime, DateTime endTime, int noticeType, string sourceFormCode)
        {
            // Names pair with users by index. A null or shorter userNames list leaves later names
            // null, e.g. 3 users and 2 names give a null name for the third user.
            return (userIds ?? new List<Guid>()).Select((userId, i) => InsertUserNoticeTaskModel(title, sourceDataId, orgId, userId,
                userNames != null && i < userNames.Count ? userNames[i] : null, startTime, endTime, noticeType, sourceFormCode)).ToList();
        }


        /// <summary>
        /// 取待办并置为完成（未保存）：超过截止时间为已完成超时；给出表单编码时改为该编码
        /// </summary>
        public T_FM_NOTIFICATION_TASK GetTaskFinishModel(Guid taskId, string formCode = null)
        {
            var task = commonService.GetEntity<T_FM_NOTIFICATION_TASK>(t => t.ID == taskId, null);
            if (task == null)
                throw new BusinessException("待办不存在：" + taskId);
            task.TASK_DT = DateTime.Now;
            // Overdue is decided by the stamped time against TASK_ENDDT, e.g. finishing at 10:00
            // with a deadline of 09:00 the same day gives the overdue-completed status.
            task.NOTICE_STATUS = (int)(task.TASK_DT > task.TASK_ENDDT ? FMNoticeStatusEnum.已完成超时 : FMNoticeStatusEnum.已完成);
            if (!string.IsNullOrEmpty(formCode))
                task.SOURCE_FORMCODE = formCode;
            return task;
        }



        public List<T_FM_NOTIFICATION_TASK> InsertUserNoticeTaskModels(List<string> titles, List<Guid> dataIds, Guid? orgId, List<Guid> userIds, List<string> userNames, DateTime startTime, DateTime endTime, int type, string taskName)
        {
            // titles and dataIds are indexed per user, so each needs at least as many entries as
            // userIds. taskName is stored as the source form code.
            return userIds.Select((userId, i) => InsertUserNoticeTaskModel(titles[i], dataIds[i], orgId, userId, userNames != null && i < userNames.Count ? userNames[i] : null, startTime, endTime, type, taskName)).ToList();
        }


        /// <summary>
        /// Unlike GetTaskFinishModel, this returns null for a missing task and sets status 1
        /// without checking the deadline. An empty dataId or empty code leaves that field
        /// unchanged.
        /// </summary>
        public T_FM_NOTIFICATION_TASK FOGetTaskFinishModel(Guid taskId, Guid dataId, string baseformcode)
        {
            var task = CommonService.GetEntity<T_FM_NOTIFICATION_TASK>(t => t.ID == taskId, null);
            if (task == null)
                return null;
            task.NOTICE_STATUS = 1;
            task.TASK_DT = DateTime.Now;
            if (dataId != Guid.Empty)
                task.SOURCE_DATA_ID = dataId;
            if (!string.IsNullOrEmpty(baseformcode))
                task.SOURCE_FORMCODE = baseformcode;
            return task;
        }


        /// <summary>
        /// Here the tasks are staged before the action runs, the opposite of the single-title
        /// overload.
        /// </summary>
        public void SendNotificationTask(List<string> titles, List<Guid> dataIds, Guid? orgId, List<Guid> userIds, List<string> userNames, DateTime startTime, DateTime endTime, int noticeType, string formCode, Action action)
        {
            foreach (var task in InsertUserNoticeTaskModels(titles, dataIds, orgId, userIds, userNames, startTime, endTime, noticeType, formCode))
                CommonService.AddEntityNoCommit(task);
            action?.Invoke();
            CommonService.Commit();
        }


        /// <summary>
        /// A missing finish task is skipped silently. Its update, the new tasks and the action's
        /// changes are saved by the one commit inside SendNotificationTask.
        /// </summary>
        public void SendAndFinishNotificationTask(List<string> titles, List<Guid> dataIds, Guid? orgId, List<Guid> userIds, List<string> userNames, DateTime startTime, DateTime endTime, int noticeType, string formCode, Guid finishTaskId, Action action)
        {
            var task = FOGetTaskFinishModel(finishTaskId, Guid.Empty, null);
            if (task != null)
                CommonService.UpdateEntityNoCommit(task);
            SendNotificationTask(titles, dataIds, orgId, userIds, userNames, startTime, endTime, noticeType, formCode, action);
        }


        /// <summary>
        /// A missing task is ignored, but the action still runs and the commit still happens.
        /// </summary>
        public void NotificationTaskFinish(Guid taskId, Action action)
        {
            var task = FOGetTaskFinishModel(taskId, Guid.Empty, null);
            if (task != null)
                CommonService.UpdateEntityNoCommit(task);
            action?.Invoke();
            CommonService.Commit();
        }



        /// <summary>
        /// 截止到次日结束
        /// </summary>
        public DateTime GetTaskEndTime(FMTASKTYPE taskType, Guid orgId)
            => GetTaskEndTime(taskType, orgId, DateTime.Now);

        /// <summary>
        /// tableName, tableKey and tableTime do not affect the result, which equals the
        /// three-argument overload.
        /// </summary>
        public DateTime GetTaskEndTime(FMTASKTYPE taskType, Guid orgId, DateTime startTime, string tableName, string tableKey, string tableTime)
            => GetTaskEndTime(taskType, orgId, startTime);

        /// <summary>
        /// Uses notice type 0. baseformcode takes precedence over sourceAppId as the source form
        /// code.
        /// </summary>
        public List<T_FM_NOTIFICATION_TASK> InsertUserNoticeTaskModels(string title, Guid dataId, Guid? orgId, List<Guid> userIds, List<string> userNames, DateTime startTime, DateTime endTime, string baseformcode = null, string sourceAppId = null)
            => InsertUserNoticeTaskModels(title, dataId, orgId, userIds, userNames, startTime, endTime, 0, baseformcode ?? sourceAppId);

        /// <summary>
        /// taskType and orgId are not used. The deadline is the last second of the day after
        /// startTime's date, e.g. a start at 15:30 gives 23:59:59 the next day.
        /// </summary>
        public DateTime GetTaskEndTime(FMTASKTYPE taskType, Guid orgId, DateTime startTime)
            => startTime.Date.AddDays(2).AddSeconds(-1);


        /// <summary>
        /// Throws through GetTaskFinishModel if the task is missing. Records the session user as
        /// modifier, or null without a session.
        /// </summary>
        public T_FM_NOTIFICATION_TASK GetTaskFinishModel(Guid taskId)
        {
            var task = GetTaskFinishModel(taskId, null);
            task.MODIFIER_ID = AppContext.CurrentSession?.UserID;
            return task;
        }


        /// <summary>
        /// Returns null for an empty ID or an unknown task instead of throwing. noticeType is not
        /// used.
        /// </summary>
        public T_FM_NOTIFICATION_TASK GetEntityTask(Guid taskId, string formCode = "", int noticeType = 0)
        {
            if (taskId == Guid.Empty || CommonService.GetEntity<T_FM_NOTIFICATION_TASK>(t => t.ID == taskId, null) == null)
                return null;
            var task = GetTaskFinishModel(taskId);
            if (!string.IsNullOrEmpty(formCode))
                task.SOURCE_FORMCODE = formCode;
            return task;
        }

        /// <summary>
        /// The to-do for exceptUserId is dropped after building. A null exceptUserId matches no
        /// user, so all are kept.
        /// </summary>
        public List<T_FM_NOTIFICATION_TASK> InsertUserNoticeTaskModels(string title, Guid dataId, Guid? orgId, List<Guid> userIds, List<string> userNames, DateTime startTime, DateTime endTime, int noticeType, string formCode, Guid? exceptUserId)
            => InsertUserNoticeTaskModels(title, dataId, orgId, userIds, userNames, startTime, endTime, noticeType, formCode).Where(t => t.USER_ID != exceptUserId).ToList();

        /// <summary>
        /// The deadline is derived from startTime by the default GetTaskEndTime rule.
        /// </summary>
        public List<T_FM_NOTIFICATION_TASK> InsertUserNoticeTaskModels(string title, Guid dataId, Guid? orgId, List<Guid> userIds, List<string> userNames, DateTime startTime, int type, string taskName, FMTASKTYPE taskType)
            => InsertUserNoticeTaskModels(title, dataId, orgId, userIds, userNames, startTime, GetTaskEndTime(taskType, orgId ?? Guid.Empty, startTime), type, taskName);

        /// <summary>
        /// Creates one to-do per data ID for the same user. A null dataIds gives an empty list.
        /// </summary>
        public List<T_FM_NOTIFICATION_TASK> InsertUserNoticeTaskModels(string title, List<Guid> dataIds, Guid? orgId, Guid userId, string userName, DateTime startTime, int type, string taskName, FMTASKTYPE taskType)
            => (dataIds ?? new List<Guid>()).Select(dataId => InsertUserNoticeTaskModel(title, dataId, orgId, userId, userName, startTime, GetTaskEndTime(taskType, orgId ?? Guid.Empty, startTime), type, taskName)).ToList();


        /// <summary>
        /// The new to-do is staged first. NotificationTaskFinish then finishes taskId, runs the
        /// action and commits everything together.
        /// </summary>
        public void SendAndFinishNotificationTask(string noticeTitle, Guid sourceDataId, Guid? orgId, Guid userId, string userName, DateTime startTime, DateTime endTime, int noticeType, string formCode, Guid taskId, Action action)
        {
            CommonService.AddEntityNoCommit(InsertUserNoticeTaskModel(noticeTitle, sourceDataId, orgId, userId, userName, startTime, endTime, noticeType, formCode));
            NotificationTaskFinish(taskId, action);
        }

        /// <summary>
        /// Without any offset the default next-day deadline applies. Otherwise the offsets are
        /// added to the start, e.g. days 1 and hours 2 from 08:00 gives 10:00 the next day. A null
        /// startTime means now.
        /// </summary>
        public DateTime GetTaskEndTime(FMTASKTYPE taskType, Guid orgId, DateTime? startTime = null, int? days = null, int? hours = null, int? minutes = null)
        {
            var start = startTime ?? DateTime.Now;
            if (days == null && hours == null && minutes == null)
                return GetTaskEndTime(taskType, orgId, start);
            return start.AddDays(days ?? 0).AddHours(hours ?? 0).AddMinutes(minutes ?? 0);
        }

        /// <summary>
        /// Works like the titles overload but with a form code per user. titles, dataIds and
        /// formCodes are all indexed by the user's position.
        /// </summary>
        public List<T_FM_NOTIFICATION_TASK> InsertUserNoticeTaskModels(List<string> titles, List<Guid> dataIds, Guid? orgId, List<Guid> userIds, List<string> userNames, DateTime startTime, DateTime endTime, int noticeType, List<string> formCodes)
        {
            return userIds.Select((userId, i) => InsertUserNoticeTaskModel(titles[i], dataIds[i], orgId, userId, userNames != null && i < userNames.Count ? userNames[i] : null, startTime, endTime, noticeType, formCodes[i])).ToList();
        }

        /// <summary>
        /// A null tableName uses the plain deadline. Otherwise the table overload is called, which
        /// yields the same value.
        /// </summary>
        public T_FM_NOTIFICATION_TASK InsertUserNoticeTaskModel(string noticeTitle, Guid sourceDataId, Guid? orgId, Guid userId, string userName, DateTime startTime, int noticeType, string formCode, FMTASKTYPE taskType = FMTASKTYPE.Default, string tableName = null, string tableKey = null, string tableTime = null)
            => InsertUserNoticeTaskModel(noticeTitle, sourceDataId, orgId, userId, userName, startTime,
                tableName == null ? GetTaskEndTime(taskType, orgId ?? Guid.Empty, startTime) : GetTaskEndTime(taskType, orgId ?? Guid.Empty, startTime, tableName, tableKey, tableTime), noticeType, formCode);
    }
}
