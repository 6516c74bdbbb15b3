using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Enums;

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
        T_FM_NOTIFICATION_TASK InsertUserNoticeTaskModel(string noticeTitle, Guid sourceDataId, Guid? orgId, Guid userId, string userName, DateTime startTime, DateTime endTime, int noticeType, string formCode = null);

        /// <summary>
        /// 取待办并置为完成（未保存）
        /// </summary>
        T_FM_NOTIFICATION_TASK GetTaskFinishModel(Guid taskId, string formCode = null);


        /// <summary>
        /// 每个用户一条待办，标题相同（不保存）
        /// </summary>
        List<T_FM_NOTIFICATION_TASK> InsertUserNoticeTaskModels(string title, Guid dataId, Guid? orgId, List<Guid> userIds, List<string> userNames, DateTime startTime, DateTime endTime, int noticeType, string formCode);


        /// <summary>
        /// 逐个用户一条待办，标题与业务数据按位置对应（不保存）
        /// </summary>
        List<T_FM_NOTIFICATION_TASK> InsertUserNoticeTaskModels(List<string> titles, List<Guid> dataIds, Guid? orgId, List<Guid> userIds, List<string> userNames, DateTime startTime, DateTime endTime, int type, string taskName);


        /// <summary>
        /// 待办置为已处理（不保存）
        /// </summary>
        T_FM_NOTIFICATION_TASK FOGetTaskFinishModel(Guid taskId, Guid dataId, string baseformcode);


        /// <summary>
        /// 按标题、业务数据、用户逐条发待办，连同 action 的变更一次提交
        /// </summary>
        void SendNotificationTask(List<string> titles, List<Guid> dataIds, Guid? orgId, List<Guid> userIds, List<string> userNames, DateTime startTime, DateTime endTime, int noticeType, string formCode, Action action);


        /// <summary>
        /// 发待办并办结当前待办，连同 action 的变更一次提交
        /// </summary>
        void SendAndFinishNotificationTask(List<string> titles, List<Guid> dataIds, Guid? orgId, List<Guid> userIds, List<string> userNames, DateTime startTime, DateTime endTime, int noticeType, string formCode, Guid finishTaskId, Action action);


        /// <summary>
        /// 办结待办，连同 action 的变更一次提交
        /// </summary>
        void NotificationTaskFinish(Guid taskId, Action action);


        /// <summary>
        /// 待办的截止时间
        /// </summary>
        DateTime GetTaskEndTime(FMTASKTYPE taskType, Guid orgId, DateTime startTime);

        /// <summary>
        /// 从现在起算的待办截止时间
        /// </summary>
        DateTime GetTaskEndTime(FMTASKTYPE taskType, Guid orgId);

        /// <summary>
        /// 待办截止时间；按业务表的时间列计算的参数（表名、主键、时间列）为空时按 startTime
        /// </summary>
        DateTime GetTaskEndTime(FMTASKTYPE taskType, Guid orgId, DateTime startTime, string tableName, string tableKey, string tableTime);

        /// <summary>
        /// 每个用户一条待办，标题相同（不保存）；表单为 baseformcode，没有时为 sourceAppId
        /// </summary>
        List<T_FM_NOTIFICATION_TASK> InsertUserNoticeTaskModels(string title, Guid dataId, Guid? orgId, List<Guid> userIds, List<string> userNames, DateTime startTime, DateTime endTime, string baseformcode = null, string sourceAppId = null);


        /// <summary>
        /// 取待办并置为完成（不保存）：超过截止时间为已完成超时
        /// </summary>
        T_FM_NOTIFICATION_TASK GetTaskFinishModel(Guid taskId);


        /// <summary>
        /// 生成个人待办（不保存），待办打开的表单为 workflowTodo，类型为 1
        /// </summary>
        T_FM_NOTIFICATION_TASK InsertUserNoticeTaskModel(string noticeTitle, Guid sourceDataId, Guid? orgId, Guid userId, string userName, DateTime startTime, DateTime endTime, string workflowTodo);


        /// <summary>
        /// 取待办并置为完成，改其打开的表单（不保存）
        /// </summary>
        /// <summary>
        /// 取待办并置为完成（未保存）；没有该待办时为 null
        /// </summary>
        T_FM_NOTIFICATION_TASK GetEntityTask(Guid taskId, string formCode = "", int noticeType = 0);

        /// <summary>
        /// 给多人生成同一待办（未保存）；exceptUserId 不生成
        /// </summary>
        List<T_FM_NOTIFICATION_TASK> InsertUserNoticeTaskModels(string title, Guid dataId, Guid? orgId, List<Guid> userIds, List<string> userNames, DateTime startTime, DateTime endTime, int noticeType, string formCode, Guid? exceptUserId);

        /// <summary>
        /// 给多人生成同一待办（未保存），截止时间按待办类型
        /// </summary>
        List<T_FM_NOTIFICATION_TASK> InsertUserNoticeTaskModels(string title, Guid dataId, Guid? orgId, List<Guid> userIds, List<string> userNames, DateTime startTime, int type, string taskName, FMTASKTYPE taskType);

        /// <summary>
        /// 给一人按每条数据生成待办（未保存），截止时间按待办类型
        /// </summary>
        List<T_FM_NOTIFICATION_TASK> InsertUserNoticeTaskModels(string title, List<Guid> dataIds, Guid? orgId, Guid userId, string userName, DateTime startTime, int type, string taskName, FMTASKTYPE taskType);


        /// <summary>
        /// 发出一条待办并完成当前待办，执行 action，一并提交
        /// </summary>
        void SendAndFinishNotificationTask(string noticeTitle, Guid sourceDataId, Guid? orgId, Guid userId, string userName, DateTime startTime, DateTime endTime, int noticeType, string formCode, Guid taskId, Action action);

        /// <summary>
        /// 给每个用户发一条待办，与 action 中的保存一并提交
        /// </summary>
        void SendNotificationTask(string title, Guid sourceDataId, Guid? orgId, List<Guid> userIds, DateTime startTime, DateTime endTime, int noticeType, string sourceFormCode, Action action);

        /// <summary>
        /// 待办的截止时间：自开始（默认现在）起给定的天、时、分；未给出时同上
        /// </summary>
        DateTime GetTaskEndTime(FMTASKTYPE taskType, Guid orgId, DateTime? startTime = null, int? days = null, int? hours = null, int? minutes = null);

        /// <summary>
        /// 生成多条待办，第 i 条为 titles[i]、dataIds[i]、userIds[i]、formCodes[i]（未保存）
        /// </summary>
        List<T_FM_NOTIFICATION_TASK> InsertUserNoticeTaskModels(List<string> titles, List<Guid> dataIds, Guid? orgId, List<Guid> userIds, List<string> userNames, DateTime startTime, DateTime endTime, int noticeType, List<string> formCodes);

        /// <summary>
        /// 生成一条给人员的待办（未保存），截止时间按待办类型（及给定的表、主键、时间字段）计算
        /// </summary>
        T_FM_NOTIFICATION_TASK InsertUserNoticeTaskModel(string noticeTitle, Guid sourceDataId, Guid? orgId, Guid userId, string userName, DateTime startTime, int noticeType, string formCode, FMTASKTYPE taskType = FMTASKTYPE.Default, string tableName = null, string tableKey = null, string tableTime = null);
    }
}
