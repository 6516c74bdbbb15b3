namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 流程表单
    /// </summary>
    public enum FlowPermitType
    {
        /// <summary>
        /// 外包关键作业票
        /// </summary>
        FO025 = 0,

        /// <summary>
        /// 外包关键作业票查看
        /// </summary>
        FO025_SHOWPRINT = 1,
    }
}
