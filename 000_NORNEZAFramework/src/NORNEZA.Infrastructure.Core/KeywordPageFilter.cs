namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 分页查询条件
    /// </summary>
    public class KeywordPageFilter : BasePageFilter
    {
    }
}
