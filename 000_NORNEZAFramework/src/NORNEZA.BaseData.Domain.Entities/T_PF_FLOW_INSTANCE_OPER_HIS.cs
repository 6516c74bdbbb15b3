using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_FLOW_INSTANCE_OPER_HIS
    /// </summary>
    public class T_PF_FLOW_INSTANCE_OPER_HIS : MesEntityBase
    {
    }
}
