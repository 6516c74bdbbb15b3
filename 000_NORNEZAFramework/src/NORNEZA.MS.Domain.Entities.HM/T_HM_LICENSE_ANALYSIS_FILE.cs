using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// HM_LICENSE_ANALYSIS_FILE
    /// </summary>
    public class T_HM_LICENSE_ANALYSIS_FILE : MesEntityBase
    {
    }
}
