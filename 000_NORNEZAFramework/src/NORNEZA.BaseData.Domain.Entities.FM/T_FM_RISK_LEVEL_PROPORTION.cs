using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【T_FM_RISK_LEVEL_PROPORTION】
    /// </summary>
    public class T_FM_RISK_LEVEL_PROPORTION : MesEntityBase
    {
    }
}
