using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// HM_WORK_TYPE
    /// </summary>
    public class T_HM_WORK_TYPE : MesEntityBase
    {
    }
}
