using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.PF
{
    /// <summary>
    /// T_PF_COMPLAINT_LOG
    /// </summary>
    public class T_PF_COMPLAINT_LOG : MesEntityBase
    {
        /// <summary>
        /// APPROVE_DETAIL_ID
        /// </summary>
        public Guid? APPROVE_DETAIL_ID { get; set; }

        /// <summary>
        /// COMPLAINT_USER_ID
        /// </summary>
        public Guid? COMPLAINT_USER_ID { get; set; }
    }
}
