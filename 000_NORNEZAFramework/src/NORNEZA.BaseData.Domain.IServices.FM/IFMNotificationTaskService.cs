using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.IServices.FM
{
    /// <summary>
    /// 通知任务服务
    /// </summary>
    public interface IFMNotificationTaskService : IDomainService
    {
        /// <summary>
        /// 生成一条给人员的待办（未保存）
        /// </summary>
        T_FM_NOTIFICATION_TASK InsertUserNoticeTaskModel(string noticeTitle, Guid sourceDataId, Guid? orgId, Guid userId, string userName, DateTime startTime, DateTime endTime, int noticeType, string formCode);

        /// <summary>
        /// 取待办并置为完成（未保存）
        /// </summary>
        T_FM_NOTIFICATION_TASK GetTaskFinishModel(Guid taskId, string formCode = null);
    }
}
