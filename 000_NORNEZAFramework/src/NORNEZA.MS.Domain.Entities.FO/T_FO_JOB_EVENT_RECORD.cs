using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// T_FO_JOB_EVENT_RECORD
    /// </summary>
    public class T_FO_JOB_EVENT_RECORD : MesEntityBase
    {
        /// <summary>
        /// FORM_STATUS
        /// </summary>
        public int FORM_STATUS { get; set; }

        /// <summary>
        /// Nav_Details
        /// </summary>
        public List<T_FO_JOB_EVENT_DETAIL> Nav_Details { get; set; }
    }
}
