namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 带关键字的分页查询条件
    /// </summary>
    public class KeywordPageFilter : BasePageFilter
    {
    }
}
