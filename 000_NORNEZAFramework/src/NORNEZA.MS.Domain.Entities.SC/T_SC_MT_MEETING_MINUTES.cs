using NORNEZA.MS.Domain.Enums;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.BaseData.Domain.Enums.PF;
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
