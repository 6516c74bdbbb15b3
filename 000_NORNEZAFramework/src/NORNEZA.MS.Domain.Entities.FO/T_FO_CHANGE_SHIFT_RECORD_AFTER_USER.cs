using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_CHANGE_SHIFT_RECORD_AFTER_USER】
    /// </summary>
    public class T_FO_CHANGE_SHIFT_RECORD_AFTER_USER : MesEntityBase
    {

        /// <summary>
        /// USER_ID
        /// </summary>
        public Guid USER_ID { get; set; }

        /// <summary>
        /// USER_SHIFT_STATUS
        /// </summary>
        public int USER_SHIFT_STATUS { get; set; }

        /// <summary>
        /// CHANGE_SHIFT_RECORD_ID
        /// </summary>
        public Guid? CHANGE_SHIFT_RECORD_ID { get; set; }

        /// <summary>
        /// 接班人
        /// </summary>
        public T_FM_USER Nav_User { get; set; }
    }
}
