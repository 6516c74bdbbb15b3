using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_CURRENT_CLASS_RECORD_USER】
    /// </summary>
    public class T_FO_CURRENT_CLASS_RECORD_USER : MesEntityBase
    {

        /// <summary>
        /// CURRENT_CLASS_RECORD_ID
        /// </summary>
        public Guid? CURRENT_CLASS_RECORD_ID { get; set; }

        /// <summary>
        /// USER_ID
        /// </summary>
        public Guid USER_ID { get; set; }

        /// <summary>
        /// USER_SHIFT_STATUS
        /// </summary>
        public int USER_SHIFT_STATUS { get; set; }

        /// <summary>
        /// Nav_User
        /// </summary>
        public T_FM_USER Nav_User { get; set; }
    }
}
