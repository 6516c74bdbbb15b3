using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_JOB_ACTIVITY_FLOW_FILE】
    /// </summary>
    public class T_FO_JOB_ACTIVITY_FLOW_FILE : MesEntityBase
    {
    }
}
