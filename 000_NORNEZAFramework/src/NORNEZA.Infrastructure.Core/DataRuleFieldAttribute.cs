/*
 * A class-level attribute carrying one field name as given. The name is not checked against the
 * class.
 */
namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 数据权限字段：控制器的实体按该字段区分数据权限
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class DataRuleFieldAttribute : Attribute
    {
        public DataRuleFieldAttribute(string field)
        {
            Field = field;
        }

        /// <summary>
        /// 字段名
        /// </summary>
        public string Field { get; }
    }
}
