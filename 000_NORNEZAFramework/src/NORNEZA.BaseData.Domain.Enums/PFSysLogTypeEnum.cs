namespace NORNEZA.BaseData.Domain.Enums
{
    /// <summary>
    /// 系统日志类型
    /// </summary>
    public enum PFSysLogTypeEnum
    {
        功能修复 = 0,
        流程错误 = 1,
        审批流明细减少 = 2,
        新增 = 10,
        修改 = 11,
        删除 = 12,
        其他 = 13,
    }
}
