namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// FlowLoadResult
    /// </summary>
    public class FlowLoadResult
    {
        /// <summary>
        /// 条数
        /// </summary>
        public int count { get; set; }

        /// <summary>
        /// 数据
        /// </summary>
        public object data { get; set; }
    }
}
