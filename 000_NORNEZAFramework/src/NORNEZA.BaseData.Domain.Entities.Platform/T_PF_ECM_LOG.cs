using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.Platform
{
    /// <summary>
    /// T_PF_ECM_LOG
    /// </summary>
    public class T_PF_ECM_LOG : MesEntityBase
    {
    }
}
