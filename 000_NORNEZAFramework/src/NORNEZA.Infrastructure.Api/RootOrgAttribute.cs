namespace NORNEZA.Infrastructure.Api
{
    /// <summary>
    /// 标记控制器的数据属于根组织（全租户共用的配置）
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class RootOrgAttribute : Attribute
    {
    }
}
