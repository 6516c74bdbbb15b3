using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_JOBTASK_IDENTIFY
    /// </summary>
    public class T_HM_JOBTASK_IDENTIFY : MesEntityBase
    {
    }
}
