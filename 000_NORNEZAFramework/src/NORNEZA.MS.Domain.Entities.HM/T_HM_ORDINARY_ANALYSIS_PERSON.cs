using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// HM_ORDINARY_ANALYSIS_PERSON
    /// </summary>
    public class T_HM_ORDINARY_ANALYSIS_PERSON : MesEntityBase
    {
    }
}
