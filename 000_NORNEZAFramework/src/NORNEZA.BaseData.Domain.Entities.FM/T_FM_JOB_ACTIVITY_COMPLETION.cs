using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    public class T_FM_JOB_ACTIVITY_COMPLETION : MesEntityBase
    {
    }
}
