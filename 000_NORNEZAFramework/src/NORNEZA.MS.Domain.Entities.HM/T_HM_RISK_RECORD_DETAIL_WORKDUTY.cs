using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// HM_RISK_RECORD_DETAIL_WORKDUTY
    /// </summary>
    public class T_HM_RISK_RECORD_DETAIL_WORKDUTY : MesEntityBase
    {
    }
}
