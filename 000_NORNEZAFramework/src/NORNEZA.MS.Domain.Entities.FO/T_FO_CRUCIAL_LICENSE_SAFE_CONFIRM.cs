using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_CRUCIAL_LICENSE_SAFE_CONFIRM】
    /// </summary>
    public class T_FO_CRUCIAL_LICENSE_SAFE_CONFIRM : MesEntityBase
    {
    }
}
