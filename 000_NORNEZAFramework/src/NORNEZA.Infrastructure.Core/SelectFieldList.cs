/*
 * Field-name collection that callers can assign from a string array or list by implicit
 * conversion.
 */
using System.Collections.ObjectModel;

namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 字段列表（BaseFilter.SelectField）：调用方以 string[] 或 List&lt;string&gt; 赋值
    /// </summary>
    public class SelectFieldList : Collection<string>
    {
        public SelectFieldList()
        {
        }

        /// <summary>
        /// The items are copied, so later changes to the source do not reach this list; a null
        /// source throws.
        /// </summary>
        public SelectFieldList(IEnumerable<string> fields) : base(fields.ToList())
        {
        }

        /// <summary>
        /// A null array converts to a null list, not an empty one.
        /// </summary>
        public static implicit operator SelectFieldList(string[] fields) => fields == null ? null : new SelectFieldList(fields);

        public static implicit operator SelectFieldList(List<string> fields) => fields == null ? null : new SelectFieldList(fields);
    }
}
