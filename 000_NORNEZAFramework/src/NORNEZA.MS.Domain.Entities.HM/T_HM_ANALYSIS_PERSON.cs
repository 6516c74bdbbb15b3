using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_ANALYSIS_PERSON
    /// </summary>
    public class T_HM_ANALYSIS_PERSON : MesEntityBase
    {
    }
}
