using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_CHANGE_SHIFT_RECORD】
    /// </summary>
    public class T_FO_CHANGE_SHIFT_RECORD : MesEntityBase
    {
    }
}
