using NORNEZA.MS.Domain.Enums;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_HAZARD_RECORD_DETAIL
    /// </summary>
    public class T_HM_HAZARD_RECORD_DETAIL : MesEntityBase
    {
        /// <summary>
        /// RECORD_ID
        /// </summary>
        public Guid? RECORD_ID { get; set; }

        /// <summary>
        /// AREA_ID
        /// </summary>
        public Guid? AREA_ID { get; set; }

        /// <summary>
        /// IDENTIFYING_ID
        /// </summary>
        public Guid? IDENTIFYING_ID { get; set; }

        /// <summary>
        /// OCCUPATIONALRISK_ID
        /// </summary>
        public Guid? OCCUPATIONALRISK_ID { get; set; }

        /// <summary>
        /// EVALUATE_HAZARD_ID
        /// </summary>
        public Guid? EVALUATE_HAZARD_ID { get; set; }

        /// <summary>
        /// HAZARD_POSITION
        /// </summary>
        public string HAZARD_POSITION { get; set; }

        /// <summary>
        /// EXPOSURE_NUMBER
        /// </summary>
        public int EXPOSURE_NUMBER { get; set; }

        /// <summary>
        /// EXPOSURE_TIME
        /// </summary>
        public decimal? EXPOSURE_TIME { get; set; }

        /// <summary>
        /// EXPOSURE_LIMIT_VALUE
        /// </summary>
        public string EXPOSURE_LIMIT_VALUE { get; set; }

        /// <summary>
        /// MODIFY_TYPE
        /// </summary>
        public HMModifyEnum MODIFY_TYPE { get; set; }
    }
}
