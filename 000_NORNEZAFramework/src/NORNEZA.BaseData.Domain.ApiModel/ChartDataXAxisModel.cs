namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// 图表X轴
    /// </summary>
    public class ChartDataXAxisModel
    {
        /// <summary>
        /// 类目
        /// </summary>
        public List<string> Data { get; set; } = new List<string>();
    }
}
