using System.ComponentModel;

namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 会议内容与其他业务的关联（描述为会议内容名）
    /// </summary>
    public enum ConnToOther
    {
        /// <summary>
        /// 变更
        /// </summary>
        [Description("变更")]
        METACHANGE11 = 1,

        /// <summary>
        /// 出资
        /// </summary>
        [Description("出资")]
        METACONTENTCZ13 = 2,

        /// <summary>
        /// 投资
        /// </summary>
        [Description("投资")]
        METACONTENTTZ15 = 3,

        /// <summary>
        /// 安全
        /// </summary>
        [Description("安全")]
        METACONTENTSAFE17 = 4,

        /// <summary>
        /// 考核
        /// </summary>
        [Description("考核")]
        METACONTENTAPP19 = 5,

        /// <summary>
        /// 补缓
        /// </summary>
        [Description("补缓")]
        METACONTENTBUHUAN21 = 6,

        /// <summary>
        /// 违规
        /// </summary>
        [Description("违规")]
        METACONTENTBREAK23 = 7,

        /// <summary>
        /// 安全生产
        /// </summary>
        [Description("安全生产")]
        METACONTENTSAFEPRODUCT25 = 8,

        /// <summary>
        /// 任务
        /// </summary>
        [Description("任务")]
        METACONTENTTASK27 = 9,

        /// <summary>
        /// 季度技术文件
        /// </summary>
        [Description("季度技术文件")]
        METACONTENTOBJTYPjqjswj29 = 10,

        /// <summary>
        /// 计划技术成果信息
        /// </summary>
        [Description("计划技术成果信息")]
        METACONTENTOBJTYPjhjscgxx31 = 11,

        /// <summary>
        /// 人员编码
        /// </summary>
        [Description("人员编码")]
        METACONTENTOBJTYPrybm33 = 12,

        /// <summary>
        /// 公司调度计划
        /// </summary>
        [Description("公司调度计划")]
        METACONTENTOBJTYPgsddjsj35 = 13,

        /// <summary>
        /// 参赛安全
        /// </summary>
        [Description("参赛安全")]
        METACONTENTOBJTYPcsanaj37 = 14,

        /// <summary>
        /// 协议结算
        /// </summary>
        [Description("协议结算")]
        METACONTENTOBJTYPxyjs39 = 15,

        /// <summary>
        /// 防控预练风险及问题
        /// </summary>
        [Description("防控预练风险及问题")]
        METACONTENTOBJTYPfkylfxjwt41 = 16,

        /// <summary>
        /// 疫情应急值班
        /// </summary>
        [Description("疫情应急值班")]
        METACONTENTOBJTYPyqylzb43 = 17,

        /// <summary>
        /// 矿区保护
        /// </summary>
        [Description("矿区保护")]
        METACONTENTOBJTYPkqbh45 = 18,

        /// <summary>
        /// 防控公司报警
        /// </summary>
        [Description("防控公司报警")]
        METACONTENTOBJTYPfkgsbj47 = 19,

        /// <summary>
        /// 奖励
        /// </summary>
        [Description("奖励")]
        METACONTENTOBJTYPward49 = 20,

        /// <summary>
        /// 其他事项一
        /// </summary>
        [Description("其他事项一")]
        METACONTENTOBJTYPOTHER51 = 21,

        /// <summary>
        /// 其他事项二
        /// </summary>
        [Description("其他事项二")]
        METACONTENTOBJTYPOTHER53 = 22,

        /// <summary>
        /// 项目汇总
        /// </summary>
        [Description("项目汇总")]
        METAITEMGATHER51 = 23,

        /// <summary>
        /// 项目开工
        /// </summary>
        [Description("项目开工")]
        METAITEMSTART53 = 24,

        /// <summary>
        /// 项目中期
        /// </summary>
        [Description("项目中期")]
        METAITEMMIDDLE55 = 25,

        /// <summary>
        /// 项目完工
        /// </summary>
        [Description("项目完工")]
        METAITEMEND57 = 26,

        /// <summary>
        /// 生产任务
        /// </summary>
        [Description("生产任务")]
        METAPRODUCETASKPRODUCECHAIR59 = 27,

        /// <summary>
        /// 事故任务
        /// </summary>
        [Description("事故任务")]
        METAPRODUCETASKACCIDENTCHAIR61 = 28,

        /// <summary>
        /// 月度合同
        /// </summary>
        [Description("月度合同")]
        METAGETPACTMONTHCHAIR63 = 29,

        /// <summary>
        /// 技术合同
        /// </summary>
        [Description("技术合同")]
        METAGETPACTTECHNIQUECHAIR65 = 30,

        /// <summary>
        /// 合同追加
        /// </summary>
        [Description("合同追加")]
        METAPACTADDCHAIR67 = 31,

        /// <summary>
        /// 年度计划
        /// </summary>
        [Description("年度计划")]
        METAPLAN69 = 32,

        /// <summary>
        /// 生产绩效监测
        /// </summary>
        [Description("生产绩效监测")]
        METAPRODUCEPERFORMMONITOR7 = 33,

        /// <summary>
        /// 评审配置
        /// </summary>
        [Description("评审配置")]
        METAREVIEWCONFIG69 = 34,

        /// <summary>
        /// 延期处理
        /// </summary>
        [Description("延期处理")]
        METAREVIEWDEAL1 = 35,

        /// <summary>
        /// 管理评审
        /// </summary>
        [Description("管理评审")]
        METAREVIEWMANAGER3 = 36,

        /// <summary>
        /// 标准评审
        /// </summary>
        [Description("标准评审")]
        METAREVIEWSTANDARD5 = 37,

        /// <summary>
        /// 标准合规
        /// </summary>
        [Description("标准合规")]
        METAREVIEWSTANDARDHG7 = 38,

        /// <summary>
        /// 规程评审
        /// </summary>
        [Description("规程评审")]
        METAREVIEWPROCEDURE9 = 39,

        /// <summary>
        /// 规程合规
        /// </summary>
        [Description("规程合规")]
        METAREVIEWPROCEDUREHG11 = 40,

        /// <summary>
        /// 作业评审
        /// </summary>
        [Description("作业评审")]
        METAREVIEWOPERATION13 = 41,

        /// <summary>
        /// 作业合规
        /// </summary>
        [Description("作业合规")]
        METAREVIEWOPERATIONHG15 = 42,

        /// <summary>
        /// 安全生产评审
        /// </summary>
        [Description("安全生产评审")]
        METAREVIEWSAFEPRODUCT17 = 43,

        /// <summary>
        /// 安全生产合规
        /// </summary>
        [Description("安全生产合规")]
        METAREVIEWSAFEPRODUCTHG19 = 44,

        /// <summary>
        /// 文件评审
        /// </summary>
        [Description("文件评审")]
        METAREVIEWDOCUMENT21 = 45,
    }
}
