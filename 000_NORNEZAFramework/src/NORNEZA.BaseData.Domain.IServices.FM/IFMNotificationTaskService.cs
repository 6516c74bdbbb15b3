using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.IServices.FM
{
    /// <summary>
    /// 通知任务服务
    /// </summary>
    public interface IFMNotificationTaskService : IDomainService
    {
        /// <summary>
        /// 生成给多人的待办（不保存）
        /// </summary>
        List<T_FM_NOTIFICATION_TASK> InsertUserNoticeTaskModels(string noticeTitle, Guid sourceDataId, Guid? orgId, List<Guid> userIds, List<string> userNames, DateTime startTime, DateTime endTime, int noticeType, string formCode);

        /// <summary>
        /// 生成各自标题与数据的待办（不保存）
        /// </summary>
        List<T_FM_NOTIFICATION_TASK> InsertUserNoticeTaskModels(List<string> noticeTitles, List<Guid> sourceDataIds, Guid? orgId, List<Guid> userIds, List<string> userNames, DateTime startTime, DateTime endTime, int noticeType, string formCode);

        /// <summary>
        /// 生成一条待办（不保存）
        /// </summary>
        T_FM_NOTIFICATION_TASK InsertUserNoticeTaskModel(string noticeTitle, Guid sourceDataId, Guid? orgId, Guid userId, string userName, DateTime startTime, DateTime endTime, int noticeType, string formCode);

        /// <summary>
        /// 待办的截止时间
        /// </summary>
        DateTime GetTaskEndTime(FMTASKTYPE taskType, Guid orgId, DateTime startTime);

        /// <summary>
        /// 取待办并置为完成（不保存）
        /// </summary>
        T_FM_NOTIFICATION_TASK GetTaskFinishModel(Guid taskId);

        /// <summary>
        /// 取待办（无 ID 时取当前用户此数据的待办）并置为完成，改其打开的表单（不保存）
        /// </summary>
        T_FM_NOTIFICATION_TASK FOGetTaskFinishModel(Guid taskId, Guid sourceDataId, string formCode);

        /// <summary>
        /// 取待办并置为完成，改其打开的表单（不保存）
        /// </summary>
        T_FM_NOTIFICATION_TASK GetEntityTask(Guid taskId, string formCode);

        /// <summary>
        /// 完成待办，执行 action，一并提交
        /// </summary>
        void NotificationTaskFinish(Guid taskId, Action action);

        /// <summary>
        /// 发出一条待办并完成当前待办，执行 action，一并提交
        /// </summary>
        void SendAndFinishNotificationTask(string noticeTitle, Guid sourceDataId, Guid? orgId, Guid userId, string userName, DateTime startTime, DateTime endTime, int noticeType, string formCode, Guid taskId, Action action);
    }
}
