using NORNEZA.MS.Domain.Enums;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_CRUCIAL_ANALYSIS_PERSON
    /// </summary>
    public class T_HM_CRUCIAL_ANALYSIS_PERSON : MesEntityBase
    {
        /// <summary>
        /// CRUCIAL_TASK_ANALYSIS_ID
        /// </summary>
        public Guid? CRUCIAL_TASK_ANALYSIS_ID { get; set; }

        /// <summary>
        /// USER_ID
        /// </summary>
        public Guid? USER_ID { get; set; }

        /// <summary>
        /// DEAL_STATUS
        /// </summary>
        public FOUserShiftStatusEnum DEAL_STATUS { get; set; }

        /// <summary>
        /// IS_FIRST
        /// </summary>
        public bool IS_FIRST { get; set; }

        /// <summary>
        /// Nav_User
        /// </summary>
        public T_FM_USER Nav_User { get; set; }
    }
}
