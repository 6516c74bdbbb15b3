using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// HM_OPERATION_TASK_DISTINGUISH_FILE
    /// </summary>
    public class T_HM_OPERATION_TASK_DISTINGUISH_FILE : MesEntityBase
    {
    }
}
