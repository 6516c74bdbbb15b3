using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.BS
{
    /// <summary>
    /// T_BS_SAFE_CHECK_DETAIL
    /// </summary>
    public class T_BS_SAFE_CHECK_DETAIL : MesEntityBase
    {
        /// <summary>
        /// SAFE_CHECK_ID
        /// </summary>
        public Guid? SAFE_CHECK_ID { get; set; }

        /// <summary>
        /// CHECK_PROJECT_ID
        /// </summary>
        public Guid? CHECK_PROJECT_ID { get; set; }

        /// <summary>
        /// RISK_AREA_ID
        /// </summary>
        public Guid? RISK_AREA_ID { get; set; }

        /// <summary>
        /// ROW_NO
        /// </summary>
        public int ROW_NO { get; set; }

        /// <summary>
        /// CHECKTYPE
        /// </summary>
        public int CHECKTYPE { get; set; }

        /// <summary>
        /// CHECKCONTENT
        /// </summary>
        public string CHECKCONTENT { get; set; }
    }
}
