namespace NORNEZA.BaseData.Domain.Enums
{
    /// <summary>
    /// 启用状态（用户、部门的 ENABLE_STATUS 取值）
    /// </summary>
    public static class EnumBaseStatus
    {
        /// <summary>
        /// 启用
        /// </summary>
        public const int Enable = (int)FMEnableStatusEnum.启用;
    }
}
