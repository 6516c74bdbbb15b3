using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_FDDEBACK_FILE
    /// </summary>
    public class T_PF_FDDEBACK_FILE : MesEntityBase
    {
    }
}
