using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// HM_NOTICE_RELEASE
    /// </summary>
    public class T_HM_NOTICE_RELEASE : MesEntityBase
    {
    }
}
