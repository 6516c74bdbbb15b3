using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_JOBTASK_IDENTIFY_DETAIL_POST
    /// </summary>
    public class T_HM_JOBTASK_IDENTIFY_DETAIL_POST : MesEntityBase
    {
        /// <summary>
        /// JOBTASK_IDENTIFY_DETAIL_ID
        /// </summary>
        public Guid? JOBTASK_IDENTIFY_DETAIL_ID { get; set; }

        /// <summary>
        /// POST_ID
        /// </summary>
        public Guid? POST_ID { get; set; }
    }
}
