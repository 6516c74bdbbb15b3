namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 过滤规则：字段、比较方式与值
    /// </summary>
    public class FilterRule
    {
        /// <summary>
        /// 字段，可为导航路径，如 Nav_Parent.NAME
        /// </summary>
        public string Field { get; set; }

        /// <summary>
        /// 比较方式
        /// </summary>
        public FilterOperate Operate { get; set; } = FilterOperate.Equal;

        /// <summary>
        /// 值
        /// </summary>
        public object Value { get; set; }
    }
}
