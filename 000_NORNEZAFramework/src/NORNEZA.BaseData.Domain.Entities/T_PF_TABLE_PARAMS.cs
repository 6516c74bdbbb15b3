using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_TABLE_PARAMS
    /// </summary>
    public class T_PF_TABLE_PARAMS : MesEntityBase
    {
    }
}
