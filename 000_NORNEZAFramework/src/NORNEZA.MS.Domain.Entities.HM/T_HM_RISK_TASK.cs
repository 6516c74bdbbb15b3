using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 任务表。记录部门的年度 安全风险辨识评估活动计划、会议内容等
    /// </summary>
    public class T_HM_RISK_TASK : MesEntityBase
    {
    }
}
