using NORNEZA.MS.Domain.Enums;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.SE
{
    /// <summary>
    /// 【T_SE_TRAIN_NOTIFY_PERSONS】
    /// </summary>
    public class T_SE_TRAIN_NOTIFY_PERSONS : MesEntityBase
    {

        /// <summary>
        /// USER_ID
        /// </summary>
        public Guid? USER_ID { get; set; }

        /// <summary>
        /// NOTIFY_ID
        /// </summary>
        public Guid? NOTIFY_ID { get; set; }

        /// <summary>
        /// IS_LEAVE
        /// </summary>
        public SETrainYesNoEnum IS_LEAVE { get; set; }
    }
}
