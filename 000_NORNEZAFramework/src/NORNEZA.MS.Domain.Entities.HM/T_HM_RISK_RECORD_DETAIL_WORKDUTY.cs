using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// HM_RISK_RECORD_DETAIL_WORKDUTY
    /// </summary>
    public class T_HM_RISK_RECORD_DETAIL_WORKDUTY : MesEntityBase
    {

        /// <summary>
        /// 明细
        /// </summary>
        public Guid? RISK_RECORD_DETAIL_ID { get; set; }

        /// <summary>
        /// 岗位
        /// </summary>
        public Guid? WORKDUTY_ID { get; set; }

        /// <summary>
        /// 岗位
        /// </summary>
        public T_FM_USER_POST Nav_Workduty { get; set; }
    }
}
