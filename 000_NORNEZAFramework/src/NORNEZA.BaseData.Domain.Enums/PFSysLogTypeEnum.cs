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

        功能修复 = 0,

        新增 = 10,

        修改 = 11,

        删除 = 12,

        其他 = 13,
    }
}
