using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 风险区
    /// </summary>
    public class T_HM_RISK_AREA : TreeEntityBase<T_HM_RISK_AREA>
    {
    }
}
