using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【T_FM_HIDDEN_DANGER_RECTIFICATION】
    /// </summary>
    public class T_FM_HIDDEN_DANGER_RECTIFICATION : MesEntityBase
    {
    }
}
