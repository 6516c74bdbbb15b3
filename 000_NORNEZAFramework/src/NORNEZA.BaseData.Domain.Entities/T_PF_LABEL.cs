using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_LABEL
    /// </summary>
    public class T_PF_LABEL : MesEntityBase
    {
    }
}
