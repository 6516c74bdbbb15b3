using System.ComponentModel;

namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 三级安全教育类型
    /// </summary>
    public enum SEThreeLevelSafeTrainType
    {
        [Description("TrainRecord")]
        TrainRecord = 0,
    }
}
