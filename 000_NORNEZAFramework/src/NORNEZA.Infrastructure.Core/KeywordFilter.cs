namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 带关键字的查询条件
    /// </summary>
    public class KeywordFilter : BaseFilter
    {
        /// <summary>
        /// 关键字，匹配编号或名称
        /// </summary>
        public string Keyword { get; set; }

        /// <summary>
        /// 参数1
        /// </summary>
        public string Parameter1 { get; set; }

        /// <summary>
        /// 参数2
        /// </summary>
        public string Parameter2 { get; set; }
    }
}
