using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.IServices.FM
{
    /// <summary>
    /// 通知任务服务
    /// </summary>
    public interface IFMNotificationTaskService : IDomainService
    {
        /// <summary>
        /// 待办的截止时间
        /// </summary>
        DateTime GetTaskEndTime(FMTASKTYPE taskType, Guid orgId, DateTime? startTime = null, int? days = null, int? hours = null, int? minutes = null);

        /// <summary>
        /// 生成多个人员的待办（未保存）
        /// </summary>
        List<T_FM_NOTIFICATION_TASK> InsertUserNoticeTaskModels(string title, Guid dataId, Guid? orgId, List<Guid> userIds, List<string> userNames, DateTime startTime, DateTime endTime, int noticeType, string formCode);

        /// <summary>
        /// 生成多条待办，第 i 条为 titles[i]、dataIds[i]、userIds[i]（未保存）
        /// </summary>
        List<T_FM_NOTIFICATION_TASK> InsertUserNoticeTaskModels(List<string> titles, List<Guid> dataIds, Guid? orgId, List<Guid> userIds, List<string> userNames, DateTime startTime, DateTime endTime, int noticeType, string formCode);

        /// <summary>
        /// 生成多条待办，第 i 条的表单为 formCodes[i]（未保存）
        /// </summary>
        List<T_FM_NOTIFICATION_TASK> InsertUserNoticeTaskModels(List<string> titles, List<Guid> dataIds, Guid? orgId, List<Guid> userIds, List<string> userNames, DateTime startTime, DateTime endTime, int noticeType, List<string> formCodes);

        /// <summary>
        /// 生成一个人员的待办（未保存）
        /// </summary>
        T_FM_NOTIFICATION_TASK InsertUserNoticeTaskModel(string title, Guid dataId, Guid? orgId, Guid userId, string userName, DateTime startTime, DateTime endTime, int noticeType, string formCode);

        /// <summary>
        /// 取待办并置为已办（未保存）
        /// </summary>
        T_FM_NOTIFICATION_TASK GetTaskFinishModel(Guid taskId, string formCode = null);

        /// <summary>
        /// 取待办并置为已办，记下来源数据（未保存）
        /// </summary>
        T_FM_NOTIFICATION_TASK FOGetTaskFinishModel(Guid taskId, Guid dataId, string formCode);

        /// <summary>
        /// 取待办并置为已办（未保存）
        /// </summary>
        T_FM_NOTIFICATION_TASK GetEntityTask(Guid taskId, string formCode);

        /// <summary>
        /// 完成待办，与 action 的变更一同提交
        /// </summary>
        void NotificationTaskFinish(Guid taskId, Action action);
    }
}
