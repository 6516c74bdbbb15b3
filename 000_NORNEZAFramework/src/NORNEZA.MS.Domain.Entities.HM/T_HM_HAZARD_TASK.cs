using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 危害辨识任务
    /// </summary>
    public class T_HM_HAZARD_TASK : MesEntityBase
    {
    }
}
