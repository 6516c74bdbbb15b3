using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_DATA_FREQUENCY
    /// </summary>
    public class T_PF_DATA_FREQUENCY : MesEntityBase
    {
    }
}
