using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_FACILITIES
    /// </summary>
    public class T_HM_FACILITIES : MesEntityBase
    {
    }
}
