using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_PRE_SHIFT_MEETING_RECORD】
    /// </summary>
    public class T_FO_PRE_SHIFT_MEETING_RECORD : MesEntityBase
    {
    }
}
