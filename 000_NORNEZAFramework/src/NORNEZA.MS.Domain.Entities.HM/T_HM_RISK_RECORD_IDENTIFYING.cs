using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// HM_RISK_RECORD_IDENTIFYING
    /// </summary>
    public class T_HM_RISK_RECORD_IDENTIFYING : MesEntityBase
    {

        /// <summary>
        /// 辨识记录
        /// </summary>
        public Guid? RECORD_ID { get; set; }

        /// <summary>
        /// 辨识对象
        /// </summary>
        public Guid? IDENTIFYING_ID { get; set; }

        /// <summary>
        /// 辨识对象
        /// </summary>
        public T_HM_IDENTIFYING Nav_Identifying { get; set; }
    }
}
