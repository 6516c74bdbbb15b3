using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【T_FM_RISK_TYPE_PROPORTION】
    /// </summary>
    public class T_FM_RISK_TYPE_PROPORTION : MesEntityBase
    {
    }
}
