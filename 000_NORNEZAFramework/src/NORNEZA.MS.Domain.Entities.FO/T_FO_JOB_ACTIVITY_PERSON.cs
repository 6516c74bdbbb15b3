using NORNEZA.MS.Domain.Entities.OG;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_JOB_ACTIVITY_PERSON】
    /// </summary>
    public class T_FO_JOB_ACTIVITY_PERSON : MesEntityBase
    {

        /// <summary>
        /// USER_ID
        /// </summary>
        public Guid? USER_ID { get; set; }

        /// <summary>
        /// JOB_ACTIVITY_RECORD_ID
        /// </summary>
        public Guid? JOB_ACTIVITY_RECORD_ID { get; set; }

        /// <summary>
        /// DEAL_STATUS
        /// </summary>
        public int DEAL_STATUS { get; set; }

        /// <summary>
        /// RELATED_USER_ID
        /// </summary>
        public Guid? RELATED_USER_ID { get; set; }

        /// <summary>
        /// JOB_DOCUMENT
        /// </summary>
        public string JOB_DOCUMENT { get; set; }

        /// <summary>
        /// Nav_User
        /// </summary>
        public T_FM_USER Nav_User { get; set; }

        /// <summary>
        /// Nav_RelatedUser
        /// </summary>
        public T_OG_RELATED_USER Nav_RelatedUser { get; set; }
    }
}
