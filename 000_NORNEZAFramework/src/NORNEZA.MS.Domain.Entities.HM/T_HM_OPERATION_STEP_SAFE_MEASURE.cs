using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 工作步骤安全措施
    /// </summary>
    public class T_HM_OPERATION_STEP_SAFE_MEASURE : MesEntityBase
    {
    }
}
