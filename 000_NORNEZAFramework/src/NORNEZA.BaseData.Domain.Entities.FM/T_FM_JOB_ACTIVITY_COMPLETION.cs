using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【T_FM_JOB_ACTIVITY_COMPLETION】
    /// </summary>
    public class T_FM_JOB_ACTIVITY_COMPLETION : MesEntityBase
    {
    }
}
