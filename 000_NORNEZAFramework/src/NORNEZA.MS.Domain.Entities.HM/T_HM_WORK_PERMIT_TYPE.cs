using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// HM_WORK_PERMIT_TYPE
    /// </summary>
    public class T_HM_WORK_PERMIT_TYPE : MesEntityBase
    {

        /// <summary>
        /// NAME
        /// </summary>
        public string NAME { get; set; }
    }
}
