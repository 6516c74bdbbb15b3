/*
 * Copies public property values from one object to another by reflection, matching properties by
 * name and exact type. Names starting with "Nav_", a fixed exclusion list and names passed by the
 * caller are skipped. StringDictionary is a string map that yields an empty string instead of
 * failing, and BitAnd pairs a position with a flag.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
namespace NORNEZA.Utility
{
    public class BitAnd
    {
        public int position { get; set; }

        public bool isTrue { get; set; }




    }

    public class StringDictionary 
    {
        public string this[string key]
        {
            get
            {
                return this.GetValue(key);
            }
        }

        /// <summary>
        /// A null, empty or absent key returns string.Empty, so neither this method nor the indexer
        /// ever throws for a missing key.
        /// </summary>
        public string GetValue(string key)
        {
            if (string.IsNullOrEmpty(key))
                return string.Empty;
            if (_dic.ContainsKey(key))
                return _dic[key];
            else
                return string.Empty;
        }

        /// <summary>
        /// Null or empty keys are ignored, which matches GetValue never looking them up; an
        /// existing key is overwritten.
        /// </summary>
        public void SetValue(string key, string value)
        {
            if (string.IsNullOrEmpty(key))
                return;
            _dic[key] = value;
        }

        private Dictionary<string, string> _dic = new Dictionary<string, string>();
    }

    public static class CopyUtils
    {
        /// <summary>
        /// Only the source's public properties are walked, so properties that exist only on the
        /// target keep their values; noCopyFiels may be null.
        /// </summary>
        public static void CopyObject(object target, object source, params string[] noCopyFiels)
        {
            Type targetType = target.GetType();
            Type sourceType = source.GetType();
            foreach (PropertyInfo sp in sourceType.GetProperties())
            {
                // The "Nav_" test ignores case, so "nav_Items" is skipped, while both exclusion
                // lists compare names case-sensitively.
                if(sp.Name.StartsWith("Nav_", StringComparison.OrdinalIgnoreCase) || NoCopyFields.Contains(sp.Name) || (noCopyFiels != null && noCopyFiels.Contains(sp.Name)))
                    continue;
                PropertyInfo tp = targetType.GetProperty(sp.Name);
                // Types must be identical: int to int? or int to long is skipped rather than
                // converted.
                if (tp != null && (tp.PropertyType == sp.PropertyType))
                {
                    // Any exception from the getter or setter, such as a target property with no
                    // setter, is swallowed so the remaining properties still copy.
                    try
                    {
                        tp.SetValue(target, sp.GetValue(source, null), null);
                    }
                    catch
                    {

                    }
                }
            }
        }

        /// <summary>
        /// 不复制字段
        /// </summary>
        private static string[] NoCopyFields = new string[]
        {
            "ID",
            "IS_DELETED",
            "FLOW_STATUS",
            "FLOW_SEND_STATUS",
            "PARENT_ID",
            "IS_LEAF",
            "TEXT",
            "RowVersion",
            "FORM_ID",
            "FLOW_ID",

        };
    }
}
