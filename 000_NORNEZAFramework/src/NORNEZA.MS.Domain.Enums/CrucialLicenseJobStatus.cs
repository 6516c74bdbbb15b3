namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 作业票状态
    /// </summary>
    public enum CrucialLicenseJobStatus
    {
        /// <summary>
        /// 发布，审批中
        /// </summary>
        Publish = 4,

        /// <summary>
        /// 驳回
        /// </summary>
        Reject = 9,
    }
}
