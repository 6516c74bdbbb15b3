using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_CLIENT_MENU
    /// </summary>
    public class T_PF_CLIENT_MENU : TreeEntityBase<T_PF_CLIENT_MENU>
    {
    }
}
