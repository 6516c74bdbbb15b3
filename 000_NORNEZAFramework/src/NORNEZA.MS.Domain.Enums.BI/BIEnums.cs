namespace NORNEZA.MS.Domain.Enums.BI
{
    /// <summary>
    /// BI 枚举
    /// </summary>
    public class BIEnums
    {
        /// <summary>
        /// 统计时间范围
        /// </summary>
        public enum FilterTimeType
        {
            /// <summary>全部</summary>
            All = 0,
            /// <summary>本年</summary>
            Year = 1,
            /// <summary>本月</summary>
            Month = 2,
            /// <summary>今日</summary>
            Today = 3,
            /// <summary>汇总</summary>
            Summary1 = 4,
        }
    }
}
