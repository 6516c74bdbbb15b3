using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.CM
{
    /// <summary>
    /// 应急事件
    /// </summary>
    public class T_CM_URGENT_EVENT : MesEntityBase
    {
        /// <summary>
        /// 事件类型
        /// </summary>
        public Guid? EVENT_TYPE_ID { get; set; }

        /// <summary>
        /// 启用状态
        /// </summary>
        public FMEnableStatusEnum ENABLE_STATUS { get; set; }

        /// <summary>
        /// 预计影响范围
        /// </summary>
        public string AREARINFLUENCE { get; set; }

        /// <summary>
        /// 风险类别
        /// </summary>
        public string RISKTYPE { get; set; }

        /// <summary>
        /// 事件类型
        /// </summary>
        public T_CM_EVENT_TYPE Nav_EventType { get; set; }

        /// <summary>
        /// 预计影响范围
        /// </summary>
        public List<T_CM_URGENT_AREAR_INFLUENCE> Nav_ListArearInfluence { get; set; }

        /// <summary>
        /// 风险类别
        /// </summary>
        public List<T_CM_URGENT_EVENT_RISK_TYPE> Nav_ListEventRiskType { get; set; }

        /// <summary>
        /// 预案信息
        /// </summary>
        public List<T_CM_URGENT_EVENT_CONTINGENCY_PLAN> Nav_ListEventContingencyPlan { get; set; }
    }
}
