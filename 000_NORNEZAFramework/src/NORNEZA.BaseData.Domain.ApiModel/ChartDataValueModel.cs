namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// 图表的值
    /// </summary>
    public class ChartDataValueModel
    {
        /// <summary>
        /// 值
        /// </summary>
        public double Value { get; set; }
    }
}
