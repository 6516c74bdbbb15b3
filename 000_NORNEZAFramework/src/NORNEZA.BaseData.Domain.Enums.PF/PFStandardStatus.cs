using System.ComponentModel;
namespace NORNEZA.BaseData.Domain.Enums.PF
{
    /// <summary>
    /// 标准单据状态
    /// </summary>
    public enum PFStandardStatus
    {
        Draft = 0,
        Approving = 1,
        Archived = 2,
        驳回 = 3,

        /// <summary>
        /// 处理中
        /// </summary>
        Processing = 10,


        /// <summary>
        /// 已确认
        /// </summary>
        Confirmed = 20,

        /// <summary>
        /// 未开始
        /// </summary>
        UnStart = 0,

        /// <summary>
        /// 编辑中
        /// </summary>
        Editing = 0,

        /// <summary>
        /// 通过
        /// </summary>
        通过 = 2,

        /// <summary>
        /// 驳回
        /// </summary>
        Reject = 3,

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
        /// 结束
        /// </summary>
        End = 30,

        /// <summary>
        /// 编辑
        /// </summary>
        [Description("编辑")]
        Edit = 0,

        /// <summary>
        /// 草稿
        /// </summary>
        [Description("草稿")]
        DRAFT = 0,

        /// <summary>
        /// 待签到
        /// </summary>
        [Description("待签到")]
        WAIT = 1,

        /// <summary>
        /// 已审批
        /// </summary>
        [Description("已审批")]
        Approved = 5,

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
