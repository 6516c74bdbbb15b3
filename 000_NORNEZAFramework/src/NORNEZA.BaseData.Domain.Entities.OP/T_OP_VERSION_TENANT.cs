using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.OP
{
    /// <summary>
    /// 【版本租户】
    /// </summary>
    public class T_OP_VERSION_TENANT : MesEntityBase
    {
    }
}
