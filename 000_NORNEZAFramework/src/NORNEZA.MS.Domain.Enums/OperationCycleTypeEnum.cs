namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 作业周期
    /// </summary>
    public enum OperationCycleTypeEnum
    {
        /// <summary>
        /// 每次作业
        /// </summary>
        每次作业 = 0,
    }
}
