using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.CM
{
    /// <summary>
    /// 应急事件风险类别
    /// </summary>
    public class T_CM_URGENT_EVENT_RISK_TYPE : MesEntityBase
    {
        /// <summary>
        /// 事件
        /// </summary>
        public Guid URGENT_EVENT_ID { get; set; }

        /// <summary>
        /// 风险类别
        /// </summary>
        public Guid? RISK_TYPE_ID { get; set; }

        /// <summary>
        /// 风险类别
        /// </summary>
        public NORNEZA.MS.Domain.Entities.HM.T_HM_RISK_TYPE Nav_RiskType { get; set; }
    }
}
