namespace NORNEZA.BaseData.Domain.Enums
{
    /// <summary>
    /// 图形
    /// </summary>
    public enum ChartTypeEnum
    {
        /// <summary>
        /// 柱状图（序列的缺省）
        /// </summary>
        Bar = 0,

        /// <summary>
        /// 折线图
        /// </summary>
        Line = 1,
    }
}
