using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// HM_RISK_RECORD_DETAIL_FACILITIES
    /// </summary>
    public class T_HM_RISK_RECORD_DETAIL_FACILITIES : MesEntityBase
    {

        /// <summary>
        /// 明细
        /// </summary>
        public Guid? RISK_RECORD_DETAIL_ID { get; set; }
    }
}
