namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 编码生成条件
    /// </summary>
    public class SystemCodeFilter : BaseFilter
    {
        /// <summary>
        /// 编码类型
        /// </summary>
        public int CodeType { get; set; }

        /// <summary>
        /// 生成个数
        /// </summary>
        public int Count { get; set; }


    }
}
