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
        Default = 6,

        /// <summary>
        /// 预操作方案发布
        /// </summary>
        W = 101,

        /// <summary>
        /// 安全技术交底确认
        /// </summary>
        FO019 = 102,

        /// <summary>
        /// 外包作业票审批
        /// </summary>
        _252 = 103,

        /// <summary>
        /// 审批
        /// </summary>
        APPROVE = 104,

        /// <summary>
        /// 作业活动记录
        /// </summary>
        BUSINESS_FO001_16 = 105,

        /// <summary>
        /// 作业活动记录表（一般作业）
        /// </summary>
        人危作业活动记录表 = 106,

        /// <summary>
        /// 关键作业/许可作业工作票确认
        /// </summary>
        重大许可工作票确认 = 107,



        /// <summary>
        /// 业务操作任务
        /// </summary>
        BizOperationTask = 7,



        /// <summary>
        /// 流程服务任务
        /// </summary>
        PF_251_SERVICE_TASK = 8,

        /// <summary>
        /// 应急物资数量需求
        /// </summary>
        CM_MaterialDemand = 10,

        /// <summary>
        /// 物资库存更新
        /// </summary>
        CM_MaterialLibrary = 11,

        /// <summary>
        /// 待办
        /// </summary>
        [Description("待办")]
        PENDING = 200,

        /// <summary>
        /// 上传文件
        /// </summary>
        [Description("上传文件")]
        ADDFILE207 = 207,
    }
}
