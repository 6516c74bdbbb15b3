using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_CRUCIAL_LICENSE_JOB_OUTSOURCE】
    /// </summary>
    public class T_FO_CRUCIAL_LICENSE_JOB_OUTSOURCE : MesEntityBase
    {
    }
}
