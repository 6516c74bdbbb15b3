using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_TEAM_ACTIVITY_USER】
    /// </summary>
    public class T_FO_TEAM_ACTIVITY_USER : MesEntityBase
    {
    }
}
