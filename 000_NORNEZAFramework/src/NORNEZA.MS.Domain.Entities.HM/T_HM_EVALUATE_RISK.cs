using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 风险评估表管理
    /// </summary>
    public class T_HM_EVALUATE_RISK : MesEntityBase
    {
    }
}
