/*
 * Whether a training needs an effect assessment; No is 0 and Yes is 1.
 */
using System.ComponentModel;

namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 是否需要培训效果评估
    /// </summary>
    public enum SETrainNeedSuvey
    {
        [Description("否")]
        No = 0,
        [Description("是")]
        Yes = 1,
    }
}
