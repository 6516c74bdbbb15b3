using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.OP
{
    /// <summary>
    /// 【充值卡】
    /// </summary>
    public class T_OP_RECHARGE_CARD : MesEntityBase
    {
    }
}
