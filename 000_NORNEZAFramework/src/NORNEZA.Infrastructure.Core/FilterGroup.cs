namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 过滤条件组：规则与子组以“且”或“或”连接
    /// </summary>
    public class FilterGroup
    {
        /// <summary>
        /// 是否以“且”连接
        /// </summary>
        public bool IsAnd { get; set; } = true;

        /// <summary>
        /// 规则
        /// </summary>
        public List<FilterRule> Rules { get; set; } = new List<FilterRule>();

        /// <summary>
        /// 子组
        /// </summary>
        public List<FilterGroup> Groups { get; set; } = new List<FilterGroup>();
    }
}
