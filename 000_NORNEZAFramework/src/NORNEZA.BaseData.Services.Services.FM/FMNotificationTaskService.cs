using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.BaseData.Services.Services.FM
{
    /// <summary>
    /// 通知任务服务
    /// </summary>
    public class FMNotificationTaskService : DomainServiceBase, IFMNotificationTaskService
    {
        /// <summary>
        /// 待办期限：自开始（默认现在）起给定的天、时、分，未给出时 24 小时
        /// </summary>
        public DateTime GetTaskEndTime(FMTASKTYPE taskType, Guid orgId, DateTime? startTime = null, int? days = null, int? hours = null, int? minutes = null)
        {
            var start = startTime ?? DateTime.Now;
            if (days == null && hours == null && minutes == null)
                return start.AddHours(24);
            return start.AddDays(days ?? 0).AddHours(hours ?? 0).AddMinutes(minutes ?? 0);
        }

        public List<T_FM_NOTIFICATION_TASK> InsertUserNoticeTaskModels(string title, Guid dataId, Guid? orgId, List<Guid> userIds, List<string> userNames, DateTime startTime, DateTime endTime, int noticeType, string formCode)
        {
            var tasks = new List<T_FM_NOTIFICATION_TASK>();
            for (var i = 0; i < userIds.Count; i++)
                tasks.Add(InsertUserNoticeTaskModel(title, dataId, orgId, userIds[i], userNames != null && i < userNames.Count ? userNames[i] : null, startTime, endTime, noticeType, formCode));
            return tasks;
        }

        public List<T_FM_NOTIFICATION_TASK> InsertUserNoticeTaskModels(List<string> titles, List<Guid> dataIds, Guid? orgId, List<Guid> userIds, List<string> userNames, DateTime startTime, DateTime endTime, int noticeType, string formCode)
        {
            return InsertUserNoticeTaskModels(titles, dataIds, orgId, userIds, userNames, startTime, endTime, noticeType, userIds.Select(t => formCode).ToList());
        }

        public List<T_FM_NOTIFICATION_TASK> InsertUserNoticeTaskModels(List<string> titles, List<Guid> dataIds, Guid? orgId, List<Guid> userIds, List<string> userNames, DateTime startTime, DateTime endTime, int noticeType, List<string> formCodes)
        {
            var tasks = new List<T_FM_NOTIFICATION_TASK>();
            for (var i = 0; i < userIds.Count; i++)
                tasks.Add(InsertUserNoticeTaskModel(titles[i], dataIds[i], orgId, userIds[i], userNames != null && i < userNames.Count ? userNames[i] : null, startTime, endTime, noticeType, formCodes[i]));
            return tasks;
        }

        public T_FM_NOTIFICATION_TASK InsertUserNoticeTaskModel(string title, Guid dataId, Guid? orgId, Guid userId, string userName, DateTime startTime, DateTime endTime, int noticeType, string formCode)
        {
            return new T_FM_NOTIFICATION_TASK
            {
                ID = Guid.NewGuid(),
                ORG_ID = orgId,
                NOTICE_TITLE = title,
                SOURCE_DATA_ID = dataId,
                USER_ID = userId,
                USER_NAME = userName,
                TASK_STARTDT = startTime,
                TASK_ENDDT = endTime,
                NOTICE_TYPE = noticeType,
                NOTICE_STATUS = 0,
                SOURCE_FORMCODE = formCode,
            };
        }

        /// <summary>
        /// 置为已办；超过截止时间为超过期限
        /// </summary>
        public T_FM_NOTIFICATION_TASK GetTaskFinishModel(Guid taskId, string formCode = null)
        {
            var task = CommonService.GetEntity<T_FM_NOTIFICATION_TASK>(t => t.ID == taskId, new BaseFilter { IgnoreOrgRule = true });
            if (task == null)
                return null;
            task.TASK_DT = DateTime.Now;
            task.NOTICE_STATUS = task.TASK_ENDDT != null && DateTime.Now > task.TASK_ENDDT ? 2 : 1;
            if (!string.IsNullOrEmpty(formCode))
                task.SOURCE_FORMCODE = formCode;
            return task;
        }

        public T_FM_NOTIFICATION_TASK FOGetTaskFinishModel(Guid taskId, Guid dataId, string formCode)
        {
            var task = GetTaskFinishModel(taskId, formCode);
            if (task != null && task.SOURCE_DATA_ID == null)
                task.SOURCE_DATA_ID = dataId;
            return task;
        }

        public T_FM_NOTIFICATION_TASK GetEntityTask(Guid taskId, string formCode)
        {
            return GetTaskFinishModel(taskId, formCode);
        }

        public void NotificationTaskFinish(Guid taskId, Action action)
        {
            var task = taskId == Guid.Empty ? null : GetTaskFinishModel(taskId, null);
            if (task != null)
                CommonService.UpdateEntityNoCommit(task);
            action?.Invoke();
            CommonService.Commit();
        }
    }
}
