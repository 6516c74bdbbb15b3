using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 动火作业辨识结果
    /// </summary>
    public class T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_E : MesEntityBase
    {
    }
}
