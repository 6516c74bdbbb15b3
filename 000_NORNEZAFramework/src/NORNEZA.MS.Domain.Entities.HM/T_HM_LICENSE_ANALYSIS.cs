using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// HM_LICENSE_ANALYSIS
    /// </summary>
    public class T_HM_LICENSE_ANALYSIS : MesEntityBase
    {
    }
}
