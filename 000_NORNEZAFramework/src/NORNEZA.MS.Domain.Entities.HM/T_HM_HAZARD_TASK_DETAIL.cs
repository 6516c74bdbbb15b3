using NORNEZA.MS.Domain.Enums;
using NORNEZA.BaseData.Domain.Entities.FM;
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_HAZARD_TASK_DETAIL
    /// </summary>
    public class T_HM_HAZARD_TASK_DETAIL : MesEntityBase
    {
        /// <summary>
        /// TASK_ID
        /// </summary>
        public Guid? TASK_ID { get; set; }

        /// <summary>
        /// RECORD_USER_ID
        /// </summary>
        public Guid? RECORD_USER_ID { get; set; }

        /// <summary>
        /// Nav_Users
        /// </summary>
        [InverseProperty("Nav_Task_Detail")]
        public List<T_HM_HAZARD_TASK_DETAIL_USER> Nav_Users { get; set; }

        /// <summary>
        /// AREA_ID
        /// </summary>
        public Guid? AREA_ID { get; set; }

        /// <summary>
        /// Nav_Area
        /// </summary>
        public T_HM_RISK_AREA Nav_Area { get; set; }

        /// <summary>
        /// Nav_User
        /// </summary>
        [ForeignKey(nameof(RECORD_USER_ID))]
        public T_FM_USER Nav_User { get; set; }

        /// <summary>
        /// DEAL_STATUS
        /// </summary>
        public FOUserShiftStatusEnum DEAL_STATUS { get; set; }

        /// <summary>
        /// Nav_Identifyings
        /// </summary>
        [ForeignKey("TASK_DETAIL_ID")]
        public List<T_HM_HAZARD_TASK_DETAIL_IDENTIFYING> Nav_Identifyings { get; set; }
    }
}
