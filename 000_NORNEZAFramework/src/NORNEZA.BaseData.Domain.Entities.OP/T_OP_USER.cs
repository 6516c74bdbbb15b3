using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.OP
{
    /// <summary>
    /// 【用户】
    /// </summary>
    public class T_OP_USER : MesEntityBase
    {
    }
}
