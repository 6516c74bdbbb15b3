namespace NORNEZA.Utility
{
    /// <summary>
    /// 数据转换
    /// </summary>
    public static class DataHelper
    {
        /// <summary>
        /// 枚举的整数值
        /// </summary>
        public static int GetInt(Enum value)
        {
            return Convert.ToInt32(value);
        }
    }
}
