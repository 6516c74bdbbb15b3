using NORNEZA.MS.Domain.Entities.SE;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_CRUCIAL_LICENSE_PERSON】
    /// </summary>
    public class T_FO_CRUCIAL_LICENSE_PERSON : MesEntityBase
    {

        /// <summary>
        /// CRUCIAL_LICENSE_JOB_ID
        /// </summary>
        public Guid? CRUCIAL_LICENSE_JOB_ID { get; set; }

        /// <summary>
        /// Nav_User
        /// </summary>
        public T_FM_USER Nav_User { get; set; }

        /// <summary>
        /// TRAIN_ID
        /// </summary>
        public Guid? TRAIN_ID { get; set; }

        /// <summary>
        /// USER_ID
        /// </summary>
        public Guid? USER_ID { get; set; }

        /// <summary>
        /// DEAL_STATUS
        /// </summary>
        public FOUserShiftStatusEnum DEAL_STATUS { get; set; }

        /// <summary>
        /// USER_NAME
        /// </summary>
        public string USER_NAME { get; set; }

        /// <summary>
        /// Nav_Train
        /// </summary>
        public T_SE_RENEWAL_TRAIN Nav_Train { get; set; }

        /// <summary>
        /// JOB_DOCUMENT
        /// </summary>
        public string JOB_DOCUMENT { get; set; }
    }
}
