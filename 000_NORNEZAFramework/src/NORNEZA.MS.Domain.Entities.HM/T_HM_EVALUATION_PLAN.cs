using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_EVALUATION_PLAN
    /// </summary>
    public class T_HM_EVALUATION_PLAN : MesEntityBase
    {
        /// <summary>
        /// APPROVECODE
        /// </summary>
        public string APPROVECODE { get; set; }

        /// <summary>
        /// AUDIT_OPINION
        /// </summary>
        public string AUDIT_OPINION { get; set; }

        /// <summary>
        /// CHECK_STATUS
        /// </summary>
        public int CHECK_STATUS { get; set; }

        /// <summary>
        /// DEPUTY_GROUP_LEADER_ID
        /// </summary>
        public Guid? DEPUTY_GROUP_LEADER_ID { get; set; }

        /// <summary>
        /// DEPUTY_GROUP_LEADER_OPINION
        /// </summary>
        public HMOpinionEnmu? DEPUTY_GROUP_LEADER_OPINION { get; set; }

        /// <summary>
        /// GROUP_LEADER_ID
        /// </summary>
        public Guid? GROUP_LEADER_ID { get; set; }

        /// <summary>
        /// GROUP_LEADER_OPINION
        /// </summary>
        public HMOpinionEnmu? GROUP_LEADER_OPINION { get; set; }

        /// <summary>
        /// EVALUATION_DATE
        /// </summary>
        public DateTime EVALUATION_DATE { get; set; }

        /// <summary>
        /// INITIATING_DEPARTMENT
        /// </summary>
        public Guid? INITIATING_DEPARTMENT { get; set; }

        /// <summary>
        /// RELEASE_USER_ID
        /// </summary>
        public Guid? RELEASE_USER_ID { get; set; }

        /// <summary>
        /// STATUS
        /// </summary>
        public FOPreMeetingStatusEnum STATUS { get; set; }

        /// <summary>
        /// PUBLISH
        /// </summary>
        [NotMapped]
        public string PUBLISH { get; set; }

        /// <summary>
        /// TaskID
        /// </summary>
        [NotMapped]
        public Guid TaskID { get; set; }

        /// <summary>
        /// Nav_Details
        /// </summary>
        [ForeignKey("PLAN_ID")]
        public List<T_HM_EVALUATION_DETAIL> Nav_Details { get; set; }

        /// <summary>
        /// Nav_Files
        /// </summary>
        [ForeignKey("PLAN_ID")]
        public List<T_HM_EVALUATION_FILE> Nav_Files { get; set; }

        /// <summary>
        /// Nav_ReleaseUser
        /// </summary>
        [ForeignKey("RELEASE_USER_ID")]
        public T_FM_USER Nav_ReleaseUser { get; set; }
    }
}
