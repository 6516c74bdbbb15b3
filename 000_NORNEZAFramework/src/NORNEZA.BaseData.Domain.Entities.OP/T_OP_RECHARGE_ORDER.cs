using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.OP
{
    /// <summary>
    /// 【充值订单】
    /// </summary>
    public class T_OP_RECHARGE_ORDER : MesEntityBase
    {
    }
}
