/*
 * Categories for rectifying hidden dangers, with display labels in Description attributes and
 * values spaced five apart.
 */
using System.ComponentModel;

namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 隐患整改类型
    /// </summary>
    public enum BSCorrectType
    {
        [Description("按期整改")]
        InTime = 5,

        [Description("超期整改")]
        OutTime = 10,

        [Description("未整改")]
        NotCorrect = 15,

        /// <summary>
        /// Percent labels the rectification rate rather than a count of items.
        /// </summary>
        [Description("整改率")]
        Percent = 20,
    }
}
