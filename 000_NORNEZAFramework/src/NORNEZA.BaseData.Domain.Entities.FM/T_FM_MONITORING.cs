using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【T_FM_MONITORING】
    /// </summary>
    public class T_FM_MONITORING : MesEntityBase
    {
    }
}
