using System.ComponentModel;

namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 三级安全教育状态
    /// </summary>
    public enum SEThreeLevelSafeTrainStatus
    {
        [Description("公司级")]
        公司级 = 0,
        [Description("车间级")]
        车间级 = 1,
        [Description("工段级")]
        工段级 = 2,
        [Description("签到")]
        签到 = 3,
        [Description("完成")]
        完成 = 4,
        [Description("Modifing")]
        Modifing = 5,
        [Description("BackConfirm")]
        BackConfirm = 6,
        [Description("Finish")]
        Finish = 10,
    }
}
