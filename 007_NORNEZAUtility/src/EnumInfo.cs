/*
 * Plain data holders for enumeration listings: a name with its label, value and sort-order
 * options, plus a separate name-and-ID pair.
 */
using System.Collections.Generic;
using System.Data.Common;

namespace NORNEZA.Utility
{
    public class EnumInfo
    {
        public EnumInfo()
        {
            // Starts as an empty list so callers can Add options without a null check.
            this.options = new List<EnumDetailInfo>();
        }

        public string EnumName { get; set; }
        public List<EnumDetailInfo> options { get; set; }
    }

    public class EnumDetailInfo
    {
        public string label { get; set; }

        public int value { get; set; }

        public int sortIndex { get; set; }
    }
    public class EnumsResult
    {
        public string NAME { get; set; }

        public int ID { get; set; }
    }
}
