using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// HM_REQUEST
    /// </summary>
    public class T_HM_REQUEST : MesEntityBase
    {
    }
}
