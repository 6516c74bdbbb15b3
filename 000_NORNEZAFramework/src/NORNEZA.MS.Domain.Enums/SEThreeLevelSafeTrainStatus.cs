using System.ComponentModel;

namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 三级安全教育卡片状态，也是各级培训记录的类型（卡片状态 + 1 即下一级）
    /// </summary>
    public enum SEThreeLevelSafeTrainStatus
    {
        /// <summary>
        /// 编辑中
        /// </summary>
        [Description("编辑中")]
        Modifing = 0,
        /// <summary>
        /// 公司级
        /// </summary>
        [Description("公司级")]
        公司级 = 1,
        /// <summary>
        /// 车间级
        /// </summary>
        [Description("车间级")]
        车间级 = 2,
        /// <summary>
        /// 工段级
        /// </summary>
        [Description("工段级")]
        工段级 = 3,
        /// <summary>
        /// 签到
        /// </summary>
        [Description("签到")]
        签到 = 4,
        /// <summary>
        /// 完成
        /// </summary>
        [Description("完成")]
        完成 = 5,
        /// <summary>
        /// 审核确认
        /// </summary>
        [Description("审核确认")]
        BackConfirm = 6,
        /// <summary>
        /// 归档
        /// </summary>
        [Description("归档")]
        Finish = 7,
    }
}
