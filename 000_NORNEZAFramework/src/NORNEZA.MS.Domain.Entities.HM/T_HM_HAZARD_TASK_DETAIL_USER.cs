using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_HAZARD_TASK_DETAIL_USER
    /// </summary>
    public class T_HM_HAZARD_TASK_DETAIL_USER : MesEntityBase
    {
        /// <summary>
        /// TASK_DETAIL_ID
        /// </summary>
        public Guid? TASK_DETAIL_ID { get; set; }

        /// <summary>
        /// USER_ID
        /// </summary>
        public Guid USER_ID { get; set; }

        /// <summary>
        /// DEAL_STATUS
        /// </summary>
        public FOUserShiftStatusEnum DEAL_STATUS { get; set; }

        /// <summary>
        /// Nav_User
        /// </summary>
        public T_FM_USER Nav_User { get; set; }

        /// <summary>
        /// Nav_Task_Detail
        /// </summary>
        [ForeignKey("TASK_DETAIL_ID")]
        public T_HM_HAZARD_TASK_DETAIL Nav_Task_Detail { get; set; }

        /// <summary>
        /// ROW_NO
        /// </summary>
        public int ROW_NO { get; set; }
    }
}
