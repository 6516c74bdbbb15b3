using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 作业任务识别分析辨识结果 H（明细的 Nav_DistinguishAnalyzeH）
    /// </summary>
    public class T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_H : MesEntityBase
    {
    }
}
