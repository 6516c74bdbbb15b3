using System.ComponentModel;
namespace NORNEZA.BaseData.Domain.Enums
{
    /// <summary>
    /// 待办任务类型：取得待办的截止时间
    /// </summary>
    public enum FMTASKTYPE
    {
        /// <summary>
        /// 完成待办
        /// </summary>
        FinishTask = 0,
        /// <summary>
        /// 班前会议记录
        /// </summary>
        PreMeetingRecord = 1,
        /// <summary>
        /// 班前会议记录人员确认
        /// </summary>
        PreMeetingRecordUserApprove = 2,
        /// <summary>
        /// 通知公告创建提示
        /// </summary>
        通知公告创建提示 = 3,
        /// <summary>
        /// 许可分析表发布时间设置
        /// </summary>
        许可分析表发布时间设置 = 4,
        /// <summary>
        /// 识别作业风险
        /// </summary>
        识别作业风险 = 5,

        [Description("默认")]
        Default = 0,


        /// <summary>
        /// 业务操作任务
        /// </summary>
        BizOperationTask = 1,


        /// <summary>
        /// 流程服务任务
        /// </summary>
        PF_251_SERVICE_TASK = 2,

        /// <summary>
        /// 应急物资数量需求
        /// </summary>
        CM_MaterialDemand = 10,

        /// <summary>
        /// 物资库存更新
        /// </summary>
        CM_MaterialLibrary = 11,
    }
}
