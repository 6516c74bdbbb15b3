namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 作业票审批状态
    /// </summary>
    public enum FOCRUCIALLICENSEJOBSTATUS
    {
        /// <summary>
        /// 未审批
        /// </summary>
        UNAPPROVED = 0,
    }
}
