using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// HM_RISK_RECORD_DETAIL
    /// </summary>
    public class T_HM_RISK_RECORD_DETAIL : MesEntityBase
    {
    }
}
