using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_TECH_DISCLOSURE_PERSON】
    /// </summary>
    public class T_FO_TECH_DISCLOSURE_PERSON : MesEntityBase
    {
    }
}
