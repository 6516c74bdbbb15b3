namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 按页码与每页行数的分页条件
    /// </summary>
    public class BasePageFilter : KeywordPageFilter
    {
        public BasePageFilter()
        {
        }

        public BasePageFilter(int pageIndex, int limit)
        {
            PageIndex = pageIndex;
            Limit = limit;
        }
    }
}
