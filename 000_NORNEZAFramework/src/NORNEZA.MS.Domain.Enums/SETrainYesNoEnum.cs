/*
 * Generic yes/no flag for training data, with English Description labels.
 */
using System.ComponentModel;

namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 是否
    /// </summary>
    public enum SETrainYesNoEnum
    {
        [Description("No")]
        No = 0,
        [Description("Yes")]
        Yes = 1,
    }
}
