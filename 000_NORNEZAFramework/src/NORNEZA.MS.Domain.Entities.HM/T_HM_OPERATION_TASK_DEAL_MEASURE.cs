using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 【T_HM_OPERATION_TASK_DEAL_MEASURE】
    /// </summary>
    public class T_HM_OPERATION_TASK_DEAL_MEASURE : MesEntityBase
    {
    }
}
