using System.ComponentModel;
namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 安全检查创建方式
    /// </summary>
    public enum CREACTTYPEEnum
    {
        /// <summary>
        /// 危险源辨识触发
        /// </summary>
        HemAppertainEvaluation = 1,

        /// <summary>
        /// 其他
        /// </summary>
        [Description("其他")]
        NORMALOTHER = 0,

        /// <summary>
        /// 延期处理
        /// </summary>
        [Description("延期处理")]
        NormalDelayDeal2 = 2,

        /// <summary>
        /// 管理评审
        /// </summary>
        [Description("管理评审")]
        NormalManager3 = 3,

        /// <summary>
        /// 工作计划创建
        /// </summary>
        [Description("工作计划创建")]
        JOBPLAN10 = 10,

        /// <summary>
        /// 安全生产合规评审
        /// </summary>
        [Description("安全生产合规评审")]
        NORMAAFLOW11 = 11,

        /// <summary>
        /// 规程评审
        /// </summary>
        [Description("规程评审")]
        NormalStand11 = 12,

        /// <summary>
        /// 作业规程合规评审
        /// </summary>
        [Description("作业规程合规评审")]
        NormalOA13 = 13,

        /// <summary>
        /// 手动创建
        /// </summary>
        [Description("手动创建")]
        NORMAL20 = 20,

        /// <summary>
        /// 季度技术文件
        /// </summary>
        [Description("季度技术文件")]
        NORMAL35 = 35,

        /// <summary>
        /// 计划技术成果
        /// </summary>
        [Description("计划技术成果")]
        NormalSC36 = 36,

        /// <summary>
        /// 生产变更
        /// </summary>
        [Description("生产变更")]
        CONTENTSC37 = 37,

        /// <summary>
        /// 人员编码
        /// </summary>
        [Description("人员编码")]
        NORMALRYBM38 = 38,

        /// <summary>
        /// 出资
        /// </summary>
        [Description("出资")]
        CONTENTCZ39 = 39,

        /// <summary>
        /// 年度考核通知
        /// </summary>
        [Description("年度考核通知")]
        APPKHNotice40 = 40,

        /// <summary>
        /// 投资
        /// </summary>
        [Description("投资")]
        CONTENTTZ41 = 41,

        /// <summary>
        /// 协议
        /// </summary>
        [Description("协议")]
        NormalXY42 = 42,

        /// <summary>
        /// 安全内容
        /// </summary>
        [Description("安全内容")]
        CONTENTSAFE43 = 43,

        /// <summary>
        /// 防控预警
        /// </summary>
        [Description("防控预警")]
        NORMALFKYL44 = 44,

        /// <summary>
        /// 防控报警
        /// </summary>
        [Description("防控报警")]
        NORMALFKBJ50 = 50,

        /// <summary>
        /// 奖励
        /// </summary>
        [Description("奖励")]
        NORMALAED52 = 52,

        /// <summary>
        /// 安全生产
        /// </summary>
        [Description("安全生产")]
        CONTENTSAFEPRODUC53 = 53,

        /// <summary>
        /// 参赛安全
        /// </summary>
        [Description("参赛安全")]
        CSANAJ57 = 57,

        /// <summary>
        /// 预算追加
        /// </summary>
        [Description("预算追加")]
        NormalYSADD59 = 59,

        /// <summary>
        /// 项目汇总
        /// </summary>
        [Description("项目汇总")]
        ITEMGATHER81 = 81,

        /// <summary>
        /// 项目开工
        /// </summary>
        [Description("项目开工")]
        ITEMSTART83 = 83,

        /// <summary>
        /// 项目中期
        /// </summary>
        [Description("项目中期")]
        ITEMMIDDLE85 = 85,

        /// <summary>
        /// 事故主持
        /// </summary>
        [Description("事故主持")]
        ACCIDENTCHAIR88 = 88,

        /// <summary>
        /// 计划
        /// </summary>
        [Description("计划")]
        PLAN100 = 100,

        /// <summary>
        /// 其他对象
        /// </summary>
        [Description("其他对象")]
        NORMALOBJ110 = 110,

        /// <summary>
        /// 其他对象二
        /// </summary>
        [Description("其他对象二")]
        NORMALOBJ112 = 112,
    }
}
