namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// 图表数据
    /// </summary>
    public class ChartDataModel
    {
        /// <summary>
        /// X轴
        /// </summary>
        public List<ChartDataXAxisModel> XAxis { get; set; } = new List<ChartDataXAxisModel>();

        /// <summary>
        /// Y轴
        /// </summary>
        public List<ChartDataYAxisModel> YAxis { get; set; } = new List<ChartDataYAxisModel>();

        /// <summary>
        /// 数据（每组一个序列）
        /// </summary>
        public List<ChartDataDetailModel> Data { get; set; } = new List<ChartDataDetailModel>();
    }
}
