using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// HM_OTHER_APPROVE_LOG
    /// </summary>
    public class T_HM_OTHER_APPROVE_LOG : MesEntityBase
    {
    }
}
