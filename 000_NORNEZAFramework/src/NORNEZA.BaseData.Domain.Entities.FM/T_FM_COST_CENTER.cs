using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【COST_CENTER】
    /// </summary>
    public class T_FM_COST_CENTER : TreeEntityBase<T_FM_COST_CENTER>
    {
    }
}
