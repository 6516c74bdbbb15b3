namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// BI 统计的查询条件
    /// </summary>
    public class BIFilter : KeywordFilter
    {
    }
}
