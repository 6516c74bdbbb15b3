using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_TEAM_ACTIVITY】
    /// </summary>
    public class T_FO_TEAM_ACTIVITY : MesEntityBase
    {
    }
}
