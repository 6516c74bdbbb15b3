using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_CLIENT_SCOPES
    /// </summary>
    public class T_PF_CLIENT_SCOPES : MesEntityBase
    {
    }
}
