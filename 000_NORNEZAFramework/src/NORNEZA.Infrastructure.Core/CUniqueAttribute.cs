namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 字段唯一
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class CUniqueAttribute : Attribute
    {
    }
}
