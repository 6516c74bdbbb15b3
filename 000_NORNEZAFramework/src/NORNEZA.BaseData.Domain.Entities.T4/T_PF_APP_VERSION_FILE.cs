using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.T4
{
    /// <summary>
    /// T_PF_APP_VERSION_FILE
    /// </summary>
    public class T_PF_APP_VERSION_FILE : MesEntityBase
    {
    }
}
