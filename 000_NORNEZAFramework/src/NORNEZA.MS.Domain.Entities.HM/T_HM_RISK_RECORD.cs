using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 风险源辨识记录
    /// </summary>
    public class T_HM_RISK_RECORD : MesEntityBase
    {
    }
}
