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
        /// USER_ID
        /// </summary>
        public Guid? USER_ID { get; set; }


        /// <summary>
        /// DEAL_STATUS
        /// </summary>
        public NORNEZA.MS.Domain.Enums.FOUserShiftStatusEnum DEAL_STATUS { get; set; }
    }
}
