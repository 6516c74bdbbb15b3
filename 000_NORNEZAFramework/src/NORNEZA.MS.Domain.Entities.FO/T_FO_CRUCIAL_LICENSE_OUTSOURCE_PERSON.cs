using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_CRUCIAL_LICENSE_OUTSOURCE_PERSON】
    /// </summary>
    public class T_FO_CRUCIAL_LICENSE_OUTSOURCE_PERSON : MesEntityBase
    {
    }
}
