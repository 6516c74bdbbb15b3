namespace NORNEZA.BaseData.Domain.ApiModel.PF
{
    /// <summary>
    /// 批量更新的数据
    /// </summary>
    public class BatchUpdateModel<T>
    {
        /// <summary>
        /// 数据
        /// </summary>
        public List<T> Data { get; set; }
    }
}
