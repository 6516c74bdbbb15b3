using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_CURRENT_CLASS_RECORD_USER】
    /// </summary>
    public class T_FO_CURRENT_CLASS_RECORD_USER : MesEntityBase
    {
    }
}
