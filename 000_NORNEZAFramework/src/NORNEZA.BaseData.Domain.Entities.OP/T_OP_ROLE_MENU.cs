using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.OP
{
    /// <summary>
    /// 【角色菜单】
    /// </summary>
    public class T_OP_ROLE_MENU : MesEntityBase
    {
    }
}
