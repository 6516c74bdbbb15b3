using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.OP
{
    /// <summary>
    /// 【充电时段设置】
    /// </summary>
    public class T_OP_CHARGE_TIME_SET : MesEntityBase
    {
    }
}
