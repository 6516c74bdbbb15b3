using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.PF
{
    /// <summary>
    /// T_PF_APPROVE_REJECT_CONFIG
    /// </summary>
    public class T_PF_APPROVE_REJECT_CONFIG : MesEntityBase
    {
    }
}
