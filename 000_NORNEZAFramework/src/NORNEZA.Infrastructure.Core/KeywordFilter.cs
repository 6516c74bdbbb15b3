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
        /// 附加参数
        /// </summary>
        public string Parameter1 { get; set; }

        public string Parameter2 { get; set; }

        public string Parameter3 { get; set; }

        public string Parameter4 { get; set; }

        public string Parameter5 { get; set; }

        public string Parameter6 { get; set; }

        /// <summary>
        /// 另外要查看的组织
        /// </summary>
        public List<Guid> OrgRule { get; set; } = new List<Guid>();
    }
}
