using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_TECH_DISCLOSURE_FROM】
    /// </summary>
    public class T_FO_TECH_DISCLOSURE_FROM : MesEntityBase
    {
    }
}
