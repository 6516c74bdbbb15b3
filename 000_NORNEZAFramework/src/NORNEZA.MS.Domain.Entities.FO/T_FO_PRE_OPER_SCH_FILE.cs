using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_PRE_OPER_SCH_FILE】
    /// </summary>
    public class T_FO_PRE_OPER_SCH_FILE : MesEntityBase
    {
    }
}
