namespace NORNEZA.BaseData.Domain.Enums
{
    /// <summary>
    /// 基础常量
    /// </summary>
    public static class BaseConstants
    {
        /// <summary>
        /// 确认状态
        /// </summary>
        public enum CheckState
        {
            /// <summary>
            /// 未确认
            /// </summary>
            CHECK_NO = 0,

            /// <summary>
            /// 已确认
            /// </summary>
            CHECK_YES = 1,
        }

        /// <summary>
        /// 有效状态
        /// </summary>
        public enum ValidStatus
        {
            /// <summary>
            /// 有效（启用）
            /// </summary>
            VALID = 0,
        }
    }
}
