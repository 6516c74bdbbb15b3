using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_PRE_SHIFT_MEETING_RECORD_FILE】
    /// </summary>
    public class T_FO_PRE_SHIFT_MEETING_RECORD_FILE : MesEntityBase
    {
    }
}
