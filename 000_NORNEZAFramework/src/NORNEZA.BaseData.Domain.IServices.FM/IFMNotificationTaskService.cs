using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities.FM;

namespace NORNEZA.BaseData.Domain.IServices.FM
{
    /// <summary>
    /// 通知任务服务
    /// </summary>
    public interface IFMNotificationTaskService : IDomainService
    {
        /// <summary>
        /// 给每个用户发一条待办，与 action 中的保存一并提交
        /// </summary>
        void SendNotificationTask(string title, Guid sourceDataId, Guid? orgId, List<Guid> userIds, DateTime startTime, DateTime endTime, int noticeType, string sourceFormCode, Action action);

        /// <summary>
        /// 一个用户的待办（未保存）
        /// </summary>
        T_FM_NOTIFICATION_TASK InsertUserNoticeTaskModel(string title, Guid sourceDataId, Guid? orgId, Guid userId, string userName, DateTime startTime, DateTime endTime, int noticeType, string sourceFormCode);

        /// <summary>
        /// 每个用户一条待办（未保存），userNames 与 userIds 一一对应
        /// </summary>
        List<T_FM_NOTIFICATION_TASK> InsertUserNoticeTaskModels(string title, Guid sourceDataId, Guid? orgId, List<Guid> userIds, List<string> userNames, DateTime startTime, DateTime endTime, int noticeType, string sourceFormCode);


        /// <summary>
        /// 取待办并置为完成（未保存）
        /// </summary>
        T_FM_NOTIFICATION_TASK GetTaskFinishModel(Guid taskId, string formCode = null);
    }
}
