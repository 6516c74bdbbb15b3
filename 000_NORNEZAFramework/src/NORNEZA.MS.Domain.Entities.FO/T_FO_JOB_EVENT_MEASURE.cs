using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_JOB_EVENT_MEASURE】
    /// </summary>
    public class T_FO_JOB_EVENT_MEASURE : MesEntityBase
    {
    }
}
