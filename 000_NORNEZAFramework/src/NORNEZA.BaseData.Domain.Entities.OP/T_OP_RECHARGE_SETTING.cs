using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.OP
{
    /// <summary>
    /// 【充值设置】
    /// </summary>
    public class T_OP_RECHARGE_SETTING : MesEntityBase
    {
    }
}
