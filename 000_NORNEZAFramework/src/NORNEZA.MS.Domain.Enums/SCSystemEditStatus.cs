/*
 * Edit states of a standardized file, labelled new, under review and normal through Description
 * attributes.
 */
using System.ComponentModel;

namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 标准化文件编辑状态
    /// </summary>
    public enum SCSystemEditStatus
    {
        [Description("新建")]
        NewArchives = 0,
        [Description("审核中")]
        Auditing = 1,
        [Description("正常")]
        Normal = 2,
    }
}
