/*
 * An attribute for properties that records one or more numeric code-rule types.
 */
namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 字段按编码规则生成
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class CodeRuleAttribute : Attribute
    {
        public CodeRuleAttribute(params int[] codeRuleTypes)
        {
            // Called with no arguments, params yields an empty array, not null.
            CodeRuleTypes = codeRuleTypes;
        }

        /// <summary>
        /// 编码类型
        /// </summary>
        public int[] CodeRuleTypes { get; }
    }
}
