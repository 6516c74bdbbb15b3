using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.PF
{
    /// <summary>
    /// T_PF_APPROVE_OPERATION_ROLE
    /// </summary>
    public class T_PF_APPROVE_OPERATION_ROLE : MesEntityBase
    {
    }
}
