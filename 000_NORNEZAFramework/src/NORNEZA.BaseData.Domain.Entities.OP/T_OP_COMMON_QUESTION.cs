using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.OP
{
    /// <summary>
    /// 【常见问题】
    /// </summary>
    public class T_OP_COMMON_QUESTION : MesEntityBase
    {
    }
}
