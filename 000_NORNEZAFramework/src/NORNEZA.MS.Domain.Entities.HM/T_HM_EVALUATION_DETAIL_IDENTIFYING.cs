using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_EVALUATION_DETAIL_IDENTIFYING
    /// </summary>
    public class T_HM_EVALUATION_DETAIL_IDENTIFYING : MesEntityBase
    {
        /// <summary>
        /// EVALUATION_DETAIL_ID
        /// </summary>
        public Guid? EVALUATION_DETAIL_ID { get; set; }

        /// <summary>
        /// IDENTIFYING_ID
        /// </summary>
        public Guid? IDENTIFYING_ID { get; set; }

        /// <summary>
        /// Nav_Identifying
        /// </summary>
        public T_HM_IDENTIFYING Nav_Identifying { get; set; }
    }
}
