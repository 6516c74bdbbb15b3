using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.PF
{
    /// <summary>
    /// T_PF_VERSION_MANAGE
    /// </summary>
    public class T_PF_VERSION_MANAGE : MesEntityBase
    {
    }
}
