using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【T_FM_PANEL_BELONG_ROLE】
    /// </summary>
    public class T_FM_PANEL_BELONG_ROLE : MesEntityBase
    {
    }
}
