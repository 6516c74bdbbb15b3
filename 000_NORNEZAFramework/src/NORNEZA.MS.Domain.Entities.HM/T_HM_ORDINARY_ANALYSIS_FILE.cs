using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// HM_ORDINARY_ANALYSIS_FILE
    /// </summary>
    public class T_HM_ORDINARY_ANALYSIS_FILE : MesEntityBase
    {
    }
}
