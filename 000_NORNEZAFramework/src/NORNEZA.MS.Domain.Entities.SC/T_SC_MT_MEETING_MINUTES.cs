using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.SC
{
    /// <summary>
    /// T_SC_MT_MEETING_MINUTES
    /// </summary>
    public class T_SC_MT_MEETING_MINUTES : MesEntityBase
    {
        /// <summary>
        /// STATUS
        /// </summary>
        public NORNEZA.BaseData.Domain.Enums.PF.PFStandardStatus STATUS { get; set; }
    }
}
