using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.BaseData.Services.Services.FM
{
    /// <summary>
    /// 通知任务服务
    /// </summary>
    public class FMNotificationTaskService : DomainServiceBase, IFMNotificationTaskService
    {
        private readonly ICommonService commonService;

        public FMNotificationTaskService(ICommonService commonService)
        {
            this.commonService = commonService;
        }

        /// <summary>
        /// 生成一条给人员的待办（未保存），状态为待办
        /// </summary>
        public T_FM_NOTIFICATION_TASK InsertUserNoticeTaskModel(string noticeTitle, Guid sourceDataId, Guid? orgId, Guid userId, string userName, DateTime startTime, DateTime endTime, int noticeType, string formCode)
        {
            return new T_FM_NOTIFICATION_TASK
            {
                ID = Guid.NewGuid(),
                ORG_ID = orgId,
                NOTICE_TITLE = noticeTitle,
                SOURCE_DATA_ID = sourceDataId,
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
    }
}
