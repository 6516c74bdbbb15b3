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
        /// 普通会议
        /// </summary>
        Ordinary = 1,

        /// <summary>
        /// 安委会
        /// </summary>
        SafetyCommittee = 4,
    }
}
