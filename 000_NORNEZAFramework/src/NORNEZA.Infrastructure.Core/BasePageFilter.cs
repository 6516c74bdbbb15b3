namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 分页查询条件
    /// </summary>
    public class BasePageFilter : KeywordFilter
    {
        public BasePageFilter()
        {
        }

        /// <summary>
        /// 第 pageIndex 页，每页 limit 行
        /// </summary>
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
