using NORNEZA.MS.Domain.Entities.OG;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_TECH_DISCLOSURE_PERSON】
    /// </summary>
    public class T_FO_TECH_DISCLOSURE_PERSON : MesEntityBase
    {

        /// <summary>
        /// TECH_DISCLOSURE_FROM_ID
        /// </summary>
        public Guid? TECH_DISCLOSURE_FROM_ID { get; set; }

        /// <summary>
        /// DEAL_STATUS
        /// </summary>
        public FOUserShiftStatusEnum DEAL_STATUS { get; set; }

        /// <summary>
        /// USER_ID
        /// </summary>
        public Guid? USER_ID { get; set; }

        /// <summary>
        /// RELATED_USER_ID
        /// </summary>
        public Guid? RELATED_USER_ID { get; set; }

        /// <summary>
        /// Nav_User
        /// </summary>
        public T_FM_USER Nav_User { get; set; }

        /// <summary>
        /// Nav_Post
        /// </summary>
        public T_FM_USER_POST Nav_Post { get; set; }

        /// <summary>
        /// POST_ID
        /// </summary>
        public Guid? POST_ID { get; set; }

        /// <summary>
        /// Nav_RelatedUser
        /// </summary>
        public T_OG_RELATED_USER Nav_RelatedUser { get; set; }
    }
}
