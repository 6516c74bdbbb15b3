/*
 * Parses numbers from text with the invariant culture, so the dot is always the decimal point.
 */
using System.Globalization;
using System.Text.RegularExpressions;

namespace NORNEZA.Utility
{
    /// <summary>
    /// 文本中的数值
    /// </summary>
    public static class RegexUtil
    {
        /// <summary>
        /// 取文本中的第一个数（如 "87.5%" 得 87.5），没有数时为 0
        /// </summary>
        public static decimal TryDecimal(string text)
        {
            // Grouping commas end the match: "1,200" gives 1.
            var match = Regex.Match(text ?? "", @"-?\d+(\.\d+)?");
            return match.Success ? decimal.Parse(match.Value, CultureInfo.InvariantCulture) : 0m;
        }
    }
}
