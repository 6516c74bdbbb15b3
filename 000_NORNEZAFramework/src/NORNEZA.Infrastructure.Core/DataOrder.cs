namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 排序字段
    /// </summary>
    public class DataOrder
    {
        /// <summary>
        /// 字段
        /// </summary>
        public string Field { get; set; }

        /// <summary>
        /// 方向
        /// </summary>
        public DbOrder Order { get; set; }
    }
}
