using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 作业安全分析确认表
    /// </summary>
    public class T_HM_OPERATION_TASK_ANALYZE_SAFE_CONFIRM : MesEntityBase
    {
    }
}
