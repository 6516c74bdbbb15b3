using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_JOBTASK_IDENTIFY_DETAIL
    /// </summary>
    public class T_HM_JOBTASK_IDENTIFY_DETAIL : MesEntityBase
    {
        /// <summary>
        /// JOBTASK_IDENTIFY_ID
        /// </summary>
        public Guid? JOBTASK_IDENTIFY_ID { get; set; }

        /// <summary>
        /// AREA_ID
        /// </summary>
        public Guid? AREA_ID { get; set; }

        /// <summary>
        /// OPERATION_STEP_ID
        /// </summary>
        public Guid? OPERATION_STEP_ID { get; set; }
    }
}
