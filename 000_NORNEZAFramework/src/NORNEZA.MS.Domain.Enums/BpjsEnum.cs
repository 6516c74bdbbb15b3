namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 工作票办理状态
    /// </summary>
    public enum BpjsEnum
    {
        /// <summary>
        /// 进行中（审批通过，作业人员上岗）
        /// </summary>
        ONGOING = 6,
    }
}
