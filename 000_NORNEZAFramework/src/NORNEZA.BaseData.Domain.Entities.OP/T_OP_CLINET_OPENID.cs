using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.OP
{
    /// <summary>
    /// 【客户与openid关联】
    /// </summary>
    public class T_OP_CLINET_OPENID : MesEntityBase
    {
    }
}
