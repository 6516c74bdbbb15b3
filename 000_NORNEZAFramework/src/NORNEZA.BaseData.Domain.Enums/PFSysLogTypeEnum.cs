namespace NORNEZA.BaseData.Domain.Enums
{
    /// <summary>
    /// 系统日志类型
    /// </summary>
    public enum PFSysLogTypeEnum
    {
        /// <summary>
        /// 流程错误
        /// </summary>
        流程错误 = 0,

        /// <summary>
        /// 审批流明细减少
        /// </summary>
        审批流明细减少 = 1,

        /// <summary>
        /// 功能修复：未执行的审批回调（LOG_DATA 为"未执行回调：接口ID=(…)&amp;DATA_ID=(…)"，BI 的 ExecuteLog 重跑：成功 81，失败 82）
        /// </summary>
        功能修复 = 80,

        新增 = 10,

        修改 = 11,

        删除 = 12,

        其他 = 13,
    }
}
