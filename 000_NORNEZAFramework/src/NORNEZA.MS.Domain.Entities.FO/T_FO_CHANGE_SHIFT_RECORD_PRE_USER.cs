using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_CHANGE_SHIFT_RECORD_PRE_USER】
    /// </summary>
    public class T_FO_CHANGE_SHIFT_RECORD_PRE_USER : MesEntityBase
    {

        /// <summary>
        /// CHANGE_SHIFT_RECORD_ID
        /// </summary>
        public Guid? CHANGE_SHIFT_RECORD_ID { get; set; }

        /// <summary>
        /// USER_ID
        /// </summary>
        public Guid? USER_ID { get; set; }

        /// <summary>
        /// USER_SHIFT_STATUS
        /// </summary>
        public int USER_SHIFT_STATUS { get; set; }
    }
}
