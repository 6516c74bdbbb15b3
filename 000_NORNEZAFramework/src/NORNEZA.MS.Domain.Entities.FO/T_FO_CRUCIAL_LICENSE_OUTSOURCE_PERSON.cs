using NORNEZA.MS.Domain.Enums;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_CRUCIAL_LICENSE_OUTSOURCE_PERSON】
    /// </summary>
    public class T_FO_CRUCIAL_LICENSE_OUTSOURCE_PERSON : MesEntityBase
    {

        /// <summary>
        /// CRUCIAL_LICENSE_JOB_ID
        /// </summary>
        public Guid? CRUCIAL_LICENSE_JOB_ID { get; set; }

        /// <summary>
        /// CERTIFICATE_CODE
        /// </summary>
        public string CERTIFICATE_CODE { get; set; }

        /// <summary>
        /// Nav_User（外包人员）
        /// </summary>
        public NORNEZA.MS.Domain.Entities.OG.T_OG_RELATED_USER Nav_User { get; set; }

        /// <summary>
        /// CERTIFICATE_NAME
        /// </summary>
        public string CERTIFICATE_NAME { get; set; }

        /// <summary>
        /// DEAL_STATUS
        /// </summary>
        public FOUserShiftStatusEnum DEAL_STATUS { get; set; }

        /// <summary>
        /// USER_ID
        /// </summary>
        public Guid? USER_ID { get; set; }
    }
}
