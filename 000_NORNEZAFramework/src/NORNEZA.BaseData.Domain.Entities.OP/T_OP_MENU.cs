using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.OP
{
    /// <summary>
    /// 【租户管理菜单】
    /// </summary>
    public class T_OP_MENU : TreeEntityBase<T_OP_MENU>
    {
    }
}
