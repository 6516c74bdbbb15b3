using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_EVALUATION_SCHEDULE
    /// </summary>
    public class T_HM_EVALUATION_SCHEDULE : MesEntityBase
    {
    }
}
