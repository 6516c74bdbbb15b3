namespace NORNEZA.BaseData.Domain.Enums
{
    /// <summary>
    /// 基础数据枚举
    /// </summary>
    public static class BaseDataEnum
    {
        /// <summary>
        /// 启用状态
        /// </summary>
        public enum EnableEnum
        {
            /// <summary>
            /// 启用
            /// </summary>
            Active = 0,
        }
    }
}
