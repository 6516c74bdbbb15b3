using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_PARAM_ITEM
    /// </summary>
    public class T_PF_PARAM_ITEM : MesEntityBase
    {
    }
}
