namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 作业步骤状态
    /// </summary>
    public enum HMOperationStepEnum
    {
        /// <summary>
        /// 启用
        /// </summary>
        Enable = 0,
        /// <summary>
        /// 停用
        /// </summary>
        Disable = 1,
    }
}
