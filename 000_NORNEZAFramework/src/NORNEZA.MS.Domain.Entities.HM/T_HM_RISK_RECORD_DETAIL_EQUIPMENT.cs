using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// HM_RISK_RECORD_DETAIL_EQUIPMENT
    /// </summary>
    public class T_HM_RISK_RECORD_DETAIL_EQUIPMENT : MesEntityBase
    {

        /// <summary>
        /// 明细
        /// </summary>
        public Guid? RISK_RECORD_DETAIL_ID { get; set; }

        /// <summary>
        /// 设备
        /// </summary>
        public Guid? EQUIPMENT_ID { get; set; }

        /// <summary>
        /// 设备
        /// </summary>
        public T_HM_EQUIPMENT Nav_Equipment { get; set; }
    }
}
