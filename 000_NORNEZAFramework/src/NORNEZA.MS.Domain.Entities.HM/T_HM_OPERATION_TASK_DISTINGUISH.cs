using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 动火作业辨识明细和隐患信息
    /// </summary>
    public class T_HM_OPERATION_TASK_DISTINGUISH : MesEntityBase
    {
    }
}
