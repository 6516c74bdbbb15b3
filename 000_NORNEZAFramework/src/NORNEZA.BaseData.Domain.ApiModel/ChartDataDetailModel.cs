namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// 图表的一组数据（序列），值与X轴类目按位置对应
    /// </summary>
    public class ChartDataDetailModel
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 堆叠：相同的组值累加
        /// </summary>
        public string Stack { get; set; }

        /// <summary>
        /// 使用的Y轴序号
        /// </summary>
        public int YAxisIndex { get; set; }

        /// <summary>
        /// 图形（ChartTypeEnum）
        /// </summary>
        public int ChartType { get; set; }

        /// <summary>
        /// 值
        /// </summary>
        public List<ChartDataValueModel> Data { get; set; } = new List<ChartDataValueModel>();
    }
}
