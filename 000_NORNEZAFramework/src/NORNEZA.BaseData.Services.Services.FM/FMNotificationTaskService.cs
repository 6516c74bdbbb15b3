using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.Infrastructure.Api;
using AppContext = NORNEZA.Infrastructure.Api.AppContext;

namespace NORNEZA.BaseData.Services.Services.FM
{
    /// <summary>
    /// 通知任务服务
    /// </summary>
    public class FMNotificationTaskService : DomainServiceBase, IFMNotificationTaskService
    {
        public T_FM_NOTIFICATION_TASK InsertUserNoticeTaskModel(string title, Guid dataId, Guid? orgId, Guid userId, string userName, DateTime startTime, DateTime endTime, int noticeType = 0, string baseformcode = null)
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
                SOURCE_FORMCODE = baseformcode,
            };
        }

        public List<T_FM_NOTIFICATION_TASK> InsertUserNoticeTaskModels(string title, Guid dataId, Guid? orgId, List<Guid> userIds, List<string> userNames, DateTime startTime, DateTime endTime, int noticeType = 0, string baseformcode = null, string sourceAppId = null)
        {
            return userIds.Select((userId, i) => InsertUserNoticeTaskModel(title, dataId, orgId, userId, userNames != null && i < userNames.Count ? userNames[i] : null, startTime, endTime, noticeType, baseformcode ?? sourceAppId)).ToList();
        }

        public List<T_FM_NOTIFICATION_TASK> InsertUserNoticeTaskModels(List<string> titles, List<Guid> dataIds, Guid? orgId, List<Guid> userIds, List<string> userNames, DateTime startTime, DateTime endTime, int noticeType = 0, string baseformcode = null)
        {
            return userIds.Select((userId, i) => InsertUserNoticeTaskModel(titles[i], dataIds[i], orgId, userId, userNames != null && i < userNames.Count ? userNames[i] : null, startTime, endTime, noticeType, baseformcode)).ToList();
        }

        public DateTime GetTaskEndTime(FMTASKTYPE taskType, Guid orgId, DateTime? startTime = null, string tableName = null, string tableKey = null, string tableTime = null)
        {
            var start = startTime ?? DateTime.Now;
            var set = CommonService.GetEntity<T_FM_NOTIFICATION_TASK_TIME_SET>(t => t.TASK_TYPE == taskType && t.ENABLE_STATUS == FMEnableStatusEnum.启用, new BaseFilter(orgId));
            if (set == null || set.DAYDELAY == null)
                return start.AddDays(1);
            var end = start.Date.AddDays(set.DAYDELAY.Value);
            return TimeSpan.TryParse(set.LIMITDATE, out var time) ? end.Add(time) : end.AddDays(1).AddSeconds(-1);
        }

        /// <summary>
        /// 取待办并置为完成（未保存），没有该待办时为 null；给出业务数据、表单编码时改为它们
        /// </summary>
        public T_FM_NOTIFICATION_TASK FOGetTaskFinishModel(Guid taskId, Guid dataId, string baseformcode)
        {
            if (CommonService.GetCount<T_FM_NOTIFICATION_TASK>(t => t.ID == taskId, null) == 0)
                return null;
            var task = GetTaskFinishModel(taskId, baseformcode);
            if (dataId != Guid.Empty)
                task.SOURCE_DATA_ID = dataId;
            return task;
        }

        public void SendNotificationTask(List<string> titles, List<Guid> dataIds, Guid? orgId, List<Guid> userIds, List<string> userNames, DateTime startTime, DateTime endTime, int noticeType, string formCode, Action action)
        {
            foreach (var task in InsertUserNoticeTaskModels(titles, dataIds, orgId, userIds, userNames, startTime, endTime, noticeType, formCode))
                CommonService.AddEntityNoCommit(task);
            action?.Invoke();
            CommonService.Commit();
        }

        public void SendAndFinishNotificationTask(List<string> titles, List<Guid> dataIds, Guid? orgId, List<Guid> userIds, List<string> userNames, DateTime startTime, DateTime endTime, int noticeType, string formCode, Guid finishTaskId, Action action)
        {
            var finish = FOGetTaskFinishModel(finishTaskId, Guid.Empty, null);
            if (finish != null)
                CommonService.UpdateEntityNoCommit(finish);
            SendNotificationTask(titles, dataIds, orgId, userIds, userNames, startTime, endTime, noticeType, formCode, action);
        }

        public void NotificationTaskFinish(Guid taskId, Action action)
        {
            var task = FOGetTaskFinishModel(taskId, Guid.Empty, null);
            if (task != null)
                CommonService.UpdateEntityNoCommit(task);
            action?.Invoke();
            CommonService.Commit();
        }

        private readonly ICommonService commonService;


        public FMNotificationTaskService(ICommonService commonService)
        {
            this.commonService = commonService;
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
            task.NOTICE_STATUS = (int)(task.TASK_DT > task.TASK_ENDDT ? FMNoticeStatusEnum.已完成超时 : FMNoticeStatusEnum.已完成);
            if (!string.IsNullOrEmpty(formCode))
                task.SOURCE_FORMCODE = formCode;
            return task;
        }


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


        public List<T_FM_NOTIFICATION_TASK> InsertUserNoticeTaskModels(string title, Guid sourceDataId, Guid? orgId, List<Guid> userIds, List<string> userNames, DateTime startTime, DateTime endTime, int noticeType, string sourceFormCode)
        {
            return (userIds ?? new List<Guid>()).Select((userId, i) => InsertUserNoticeTaskModel(title, sourceDataId, orgId, userId,
                userNames != null && i < userNames.Count ? userNames[i] : null, startTime, endTime, noticeType, sourceFormCode)).ToList();
        }


        private ICommonService Common => ServiceLocator.Instance.GetService<ICommonService>();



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



        public T_FM_NOTIFICATION_TASK GetEntityTask(Guid taskId, string formCode)
        {
            var task = GetTaskFinishModel(taskId);
            task.SOURCE_FORMCODE = formCode;
            return task;
        }



        public void SendAndFinishNotificationTask(string noticeTitle, Guid sourceDataId, Guid? orgId, Guid userId, string userName, DateTime startTime, DateTime endTime, int noticeType, string formCode, Guid taskId, Action action)
        {
            Common.AddEntityNoCommit(InsertUserNoticeTaskModel(noticeTitle, sourceDataId, orgId, userId, userName, startTime, endTime, noticeType, formCode));
            NotificationTaskFinish(taskId, action);
        }



        public T_FM_NOTIFICATION_TASK GetEntityTask(Guid taskId, string formCode = "", int noticeType = 0)
        {
            if (taskId == Guid.Empty || Common.GetEntity<T_FM_NOTIFICATION_TASK>(t => t.ID == taskId, null) == null)
                return null;
            var task = GetTaskFinishModel(taskId);
            if (!string.IsNullOrEmpty(formCode))
                task.SOURCE_FORMCODE = formCode;
            return task;
        }


        public List<T_FM_NOTIFICATION_TASK> InsertUserNoticeTaskModels(string title, Guid dataId, Guid? orgId, List<Guid> userIds, List<string> userNames, DateTime startTime, DateTime endTime, int noticeType, string formCode, Guid? exceptUserId)
            => InsertUserNoticeTaskModels(title, dataId, orgId, userIds, userNames, startTime, endTime, noticeType, formCode).Where(t => t.USER_ID != exceptUserId).ToList();


        public List<T_FM_NOTIFICATION_TASK> InsertUserNoticeTaskModels(string title, Guid dataId, Guid? orgId, List<Guid> userIds, List<string> userNames, DateTime startTime, int type, string taskName, FMTASKTYPE taskType)
            => InsertUserNoticeTaskModels(title, dataId, orgId, userIds, userNames, startTime, GetTaskEndTime(taskType, orgId ?? Guid.Empty, startTime), type, taskName);


        public List<T_FM_NOTIFICATION_TASK> InsertUserNoticeTaskModels(string title, List<Guid> dataIds, Guid? orgId, Guid userId, string userName, DateTime startTime, int type, string taskName, FMTASKTYPE taskType)
            => (dataIds ?? new List<Guid>()).Select(dataId => InsertUserNoticeTaskModel(title, dataId, orgId, userId, userName, startTime, GetTaskEndTime(taskType, orgId ?? Guid.Empty, startTime), type, taskName)).ToList();
    }
}
