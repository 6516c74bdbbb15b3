using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_PARAM_SCHEME
    /// </summary>
    public class T_PF_PARAM_SCHEME : MesEntityBase
    {
    }
}
