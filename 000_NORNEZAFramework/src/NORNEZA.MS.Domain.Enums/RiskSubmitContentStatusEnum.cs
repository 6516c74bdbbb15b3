/*
 * Statuses for a hazard-report detail. Both mean acceptance is finished, and 11 is labelled as the
 * new variant of 10.
 */
using System.ComponentModel;

namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 隐患上报明细状态
    /// </summary>
    public enum RiskSubmitContentStatusEnum
    {
        [Description("验收完成")]
        AUDIT_FINISH = 10,
        [Description("验收完成（新）")]
        AUDIT_FINISH_NEW = 11,
    }
}
