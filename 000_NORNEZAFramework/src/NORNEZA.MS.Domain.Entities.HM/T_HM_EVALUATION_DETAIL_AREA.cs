using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_EVALUATION_DETAIL_AREA
    /// </summary>
    public class T_HM_EVALUATION_DETAIL_AREA : MesEntityBase
    {
        /// <summary>
        /// EVALUATION_DETAIL_ID
        /// </summary>
        public Guid? EVALUATION_DETAIL_ID { get; set; }

        /// <summary>
        /// AREA_ID
        /// </summary>
        public Guid? AREA_ID { get; set; }

        /// <summary>
        /// Nav_Area
        /// </summary>
        public T_HM_RISK_AREA Nav_Area { get; set; }
    }
}
