using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 动火作业辨识问题明细
    /// </summary>
    public class T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_DETAIL : MesEntityBase
    {
    }
}
