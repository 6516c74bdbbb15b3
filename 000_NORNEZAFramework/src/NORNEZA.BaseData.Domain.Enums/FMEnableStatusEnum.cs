/*
 * Enable states; EnumBaseStatus.Enable is defined by casting 启用 to int, so renumbering 启用 changes
 * that constant too.
 */
using System.ComponentModel;

namespace NORNEZA.BaseData.Domain.Enums
{
    /// <summary>
    /// 启用状态
    /// </summary>
    public enum FMEnableStatusEnum
    {
        [Description("启用")]
        启用 = 0,

        [Description("停用")]
        停用 = 1,
    }
}
