using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// 【菜单】
    /// </summary>
    public class T_PF_MENU : TreeEntityBase<T_PF_MENU>
    {
    }
}
