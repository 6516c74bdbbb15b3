using System.ComponentModel;

namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 会议类型
    /// </summary>
    public enum SCMEETINGTYPE
    {
        /// <summary>
        /// 未选
        /// </summary>
        [Description("未选")]
        NONE = 0,
        /// <summary>
        /// 普通会议
        /// </summary>
        [Description("普通会议")]
        ORDINARY = 1,
        /// <summary>
        /// 文件审核会
        /// </summary>
        [Description("文件审核会")]
        FORREV = 2,
        /// <summary>
        /// 文件评审会
        /// </summary>
        [Description("文件评审会")]
        FORREC = 3,
        /// <summary>
        /// 安委会
        /// </summary>
        [Description("安委会")]
        SECCOMMI = 4,
        /// <summary>
        /// 基层安全会
        /// </summary>
        [Description("基层安全会")]
        BASELEVSAF = 5,


        /// <summary>
        /// 专题会
        /// </summary>
        [Description("专题会")]
        SPECIAL = 10,


        /// <summary>
        /// 计划会
        /// </summary>
        [Description("计划会")]
        PLAN = 11,


        /// <summary>
        /// 评审会
        /// </summary>
        [Description("评审会")]
        REVIEW = 12,


        /// <summary>
        /// 应急会
        /// </summary>
        [Description("应急会")]
        EMERGENCY = 13,


        /// <summary>
        /// 工作会
        /// </summary>
        [Description("工作会")]
        WORK = 14,


        /// <summary>
        /// 领导办公会
        /// </summary>
        [Description("领导办公会")]
        LEADERSHIP = 15,


        /// <summary>
        /// 安全例会
        /// </summary>
        [Description("安全例会")]
        DUTY = 16,


        /// <summary>
        /// 安委会会议
        /// </summary>
        [Description("安委会会议")]
        COMMIT = 17,


        /// <summary>
        /// 项目会
        /// </summary>
        [Description("项目会")]
        PROJECT = 18,
    }
}
