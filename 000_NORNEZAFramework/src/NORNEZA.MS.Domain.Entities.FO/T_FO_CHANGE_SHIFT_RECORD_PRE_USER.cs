using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_CHANGE_SHIFT_RECORD_PRE_USER】
    /// </summary>
    public class T_FO_CHANGE_SHIFT_RECORD_PRE_USER : MesEntityBase
    {
    }
}
