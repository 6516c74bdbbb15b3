using NORNEZA.Infrastructure.Api;
using AppContext = NORNEZA.Infrastructure.Api.AppContext;
using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.BaseData.Services.Services.FM
{
    /// <summary>
    /// 通知任务服务
    /// </summary>
    public class FMNotificationTaskService : DomainServiceBase, IFMNotificationTaskService
    {
        private ICommonService Common => ServiceLocator.Instance.GetService<ICommonService>();

        public List<T_FM_NOTIFICATION_TASK> InsertUserNoticeTaskModels(string noticeTitle, Guid sourceDataId, Guid? orgId, List<Guid> userIds, List<string> userNames, DateTime startTime, DateTime endTime, int noticeType, string formCode)
            => (userIds ?? new List<Guid>()).Select((userId, i) => InsertUserNoticeTaskModel(noticeTitle, sourceDataId, orgId, userId, userNames != null && i < userNames.Count ? userNames[i] : null, startTime, endTime, noticeType, formCode)).ToList();

        public List<T_FM_NOTIFICATION_TASK> InsertUserNoticeTaskModels(List<string> noticeTitles, List<Guid> sourceDataIds, Guid? orgId, List<Guid> userIds, List<string> userNames, DateTime startTime, DateTime endTime, int noticeType, string formCode)
            => (userIds ?? new List<Guid>()).Select((userId, i) => InsertUserNoticeTaskModel(noticeTitles[i], sourceDataIds[i], orgId, userId, userNames != null && i < userNames.Count ? userNames[i] : null, startTime, endTime, noticeType, formCode)).ToList();

        public T_FM_NOTIFICATION_TASK InsertUserNoticeTaskModel(string noticeTitle, Guid sourceDataId, Guid? orgId, Guid userId, string userName, DateTime startTime, DateTime endTime, int noticeType, string formCode)
        {
            return new T_FM_NOTIFICATION_TASK
            {
                ID = Guid.NewGuid(),
                ORG_ID = orgId,
                NOTICE_TITLE = noticeTitle,
                SOURCE_DATA_ID = sourceDataId,
                SOURCE_FORMCODE = formCode,
                USER_ID = userId,
                USER_NAME = userName,
                NOTICE_TYPE = noticeType,
                NOTICE_STATUS = (int)FMNoticeStatusEnum.Pending,
                TASK_STARTDT = startTime,
                TASK_ENDDT = endTime,
            };
        }

        /// <summary>
        /// 截止到次日结束
        /// </summary>
        public DateTime GetTaskEndTime(FMTASKTYPE taskType, Guid orgId, DateTime startTime)
            => startTime.Date.AddDays(2).AddSeconds(-1);

        public T_FM_NOTIFICATION_TASK GetTaskFinishModel(Guid taskId)
        {
            var task = Common.GetEntity<T_FM_NOTIFICATION_TASK>(t => t.ID == taskId, null);
            if (task == null)
                throw new BusinessException("待办不存在：" + taskId);
            task.NOTICE_STATUS = (int)FMNoticeStatusEnum.OverTask;
            task.TASK_DT = DateTime.Now;
            task.MODIFIER_ID = AppContext.CurrentSession?.UserID;
            return task;
        }

        public T_FM_NOTIFICATION_TASK FOGetTaskFinishModel(Guid taskId, Guid sourceDataId, string formCode)
        {
            T_FM_NOTIFICATION_TASK task;
            if (taskId != Guid.Empty)
                task = Common.GetEntity<T_FM_NOTIFICATION_TASK>(t => t.ID == taskId, null);
            else
            {
                var userId = AppContext.CurrentSession?.UserID;
                task = Common.GetEntity<T_FM_NOTIFICATION_TASK>(t => t.SOURCE_DATA_ID == sourceDataId && t.USER_ID == userId && t.NOTICE_STATUS == (int)FMNoticeStatusEnum.Pending, null);
            }
            if (task == null)
                return null;
            task.NOTICE_STATUS = (int)FMNoticeStatusEnum.OverTask;
            task.TASK_DT = DateTime.Now;
            task.MODIFIER_ID = AppContext.CurrentSession?.UserID;
            if (!string.IsNullOrEmpty(formCode))
                task.SOURCE_FORMCODE = formCode;
            return task;
        }

        public T_FM_NOTIFICATION_TASK GetEntityTask(Guid taskId, string formCode)
        {
            var task = GetTaskFinishModel(taskId);
            task.SOURCE_FORMCODE = formCode;
            return task;
        }

        public void NotificationTaskFinish(Guid taskId, Action action)
        {
            if (taskId != Guid.Empty)
                Common.UpdateEntityNoCommit(GetTaskFinishModel(taskId));
            action?.Invoke();
            Common.Commit();
        }

        public void SendAndFinishNotificationTask(string noticeTitle, Guid sourceDataId, Guid? orgId, Guid userId, string userName, DateTime startTime, DateTime endTime, int noticeType, string formCode, Guid taskId, Action action)
        {
            Common.AddEntityNoCommit(InsertUserNoticeTaskModel(noticeTitle, sourceDataId, orgId, userId, userName, startTime, endTime, noticeType, formCode));
            NotificationTaskFinish(taskId, action);
        }
    }
}
