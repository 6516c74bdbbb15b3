using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_HAZARD_TASK
    /// </summary>
    public class T_HM_HAZARD_TASK : MesEntityBase
    {
        /// <summary>
        /// APPROVECODE
        /// </summary>
        public string APPROVECODE { get; set; }

        /// <summary>
        /// START_TIME
        /// </summary>
        public DateTime? START_TIME { get; set; }

        /// <summary>
        /// END_TIME
        /// </summary>
        public DateTime? END_TIME { get; set; }

        /// <summary>
        /// INITIATING_DEPARTMENT
        /// </summary>
        public Guid? INITIATING_DEPARTMENT { get; set; }

        /// <summary>
        /// LIABLE_USER_ID
        /// </summary>
        public Guid? LIABLE_USER_ID { get; set; }

        /// <summary>
        /// PLAN_ID
        /// </summary>
        public Guid? PLAN_ID { get; set; }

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
        /// Nav_LiableUser
        /// </summary>
        [ForeignKey("LIABLE_USER_ID")]
        public T_FM_USER Nav_LiableUser { get; set; }

        /// <summary>
        /// Nav_Areas
        /// </summary>
        [InverseProperty("Nav_Task")]
        public List<T_HM_HAZARD_TASK_AREA> Nav_Areas { get; set; }

        /// <summary>
        /// Nav_Detail
        /// </summary>
        [ForeignKey("TASK_ID")]
        public List<T_HM_HAZARD_TASK_DETAIL> Nav_Detail { get; set; }

        /// <summary>
        /// Nav_Files
        /// </summary>
        [ForeignKey("TASK_ID")]
        public List<T_HM_HAZARD_TASK_FILE> Nav_Files { get; set; }

        /// <summary>
        /// Nav_Identifyings
        /// </summary>
        [InverseProperty("Nav_Task")]
        public List<T_HM_HAZARD_TASK_IDENTIFYING> Nav_Identifyings { get; set; }

        /// <summary>
        /// 编码
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// 层级
        /// </summary>
        public string LEVEL { get; set; }
    }
}
