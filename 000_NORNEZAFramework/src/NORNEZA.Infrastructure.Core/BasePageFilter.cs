namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 按页码与每页行数的分页条件（带关键字的分页条件也是一种，可转换为它）
    /// </summary>
    public class BasePageFilter : KeywordFilter
    {
        public BasePageFilter()
        {
        }

        public BasePageFilter(int pageIndex, int limit)
        {
            PageIndex = pageIndex;
            Limit = limit;
        }

        /// <summary>
        /// 起始行
        /// </summary>
        public int Start { get; set; }

        /// <summary>
        /// 每页行数，0 为不分页
        /// </summary>
        public int Limit { get; set; }

        /// <summary>
        /// 页码，从 1 开始；给出时优先于 Start
        /// </summary>
        public int PageIndex { get; set; }
    }
}
