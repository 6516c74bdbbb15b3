using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// HM_OPERATION_STEP
    /// </summary>
    public class T_HM_OPERATION_STEP : MesEntityBase
    {
    }
}
