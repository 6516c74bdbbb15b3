namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// 图表Y轴
    /// </summary>
    public class ChartDataYAxisModel
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 最大值
        /// </summary>
        public double Max { get; set; }
    }
}
