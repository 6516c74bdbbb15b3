using System.ComponentModel;
namespace NORNEZA.BaseData.Domain.Enums.PF
{
    /// <summary>
    /// 标准单据状态
    /// </summary>
    public enum PFStandardStatus
    {
        Draft = 0,
        Approving = 9,
        Archived = 2,
        驳回 = 3,

        /// <summary>
        /// 待修改
        /// </summary>
        Modify = 4,

        /// <summary>
        /// 已审核
        /// </summary>
        Audited = 5,

        /// <summary>
        /// 执行中
        /// </summary>
        Execute = 6,

        /// <summary>
        /// 发起
        /// </summary>
        上下文发起 = 7,

        /// <summary>
        /// 提交
        /// </summary>
        提交 = 8,

        /// <summary>
        /// 待签到
        /// </summary>
        [Description("待签到")]
        WAIT = 1,

        /// <summary>
        /// 进行中
        /// </summary>
        [Description("进行中")]
        Going = 10,

        /// <summary>
        /// 暂停
        /// </summary>
        [Description("暂停")]
        Halt = 11,

        /// <summary>
        /// 完成
        /// </summary>
        [Description("完成")]
        Complete = 20,

        /// <summary>
        /// 结束
        /// </summary>
        [Description("结束")]
        END = 30,
    }
}
