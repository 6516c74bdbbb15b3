using NORNEZA.MS.Domain.Enums;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.SE
{
    /// <summary>
    /// 【T_SE_TRAIN_NOTIFY】
    /// </summary>
    public class T_SE_TRAIN_NOTIFY : MesEntityBase
    {

        /// <summary>
        /// LAUNCH_TIME
        /// </summary>
        public DateTime? LAUNCH_TIME { get; set; }

        /// <summary>
        /// LAUNCH_DEPARTMENT_ID
        /// </summary>
        public Guid? LAUNCH_DEPARTMENT_ID { get; set; }

        /// <summary>
        /// LAUNCH_USER_ID
        /// </summary>
        public Guid? LAUNCH_USER_ID { get; set; }

        /// <summary>
        /// CODE
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// NAME
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// STATUS
        /// </summary>
        public SETrainNotifyStatus STATUS { get; set; }
    }
}
