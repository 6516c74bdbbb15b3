using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.OP
{
    /// <summary>
    /// 【版本菜单】
    /// </summary>
    public class T_OP_VERSION_MENU : MesEntityBase
    {
    }
}
