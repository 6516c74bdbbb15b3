using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.CM
{
    /// <summary>
    /// 应急事件预案
    /// </summary>
    public class T_CM_URGENT_EVENT_CONTINGENCY_PLAN : MesEntityBase
    {
        /// <summary>
        /// 事件
        /// </summary>
        public Guid URGENT_EVENT_ID { get; set; }

        /// <summary>
        /// 启用状态
        /// </summary>
        public FMEnableStatusEnum ENABLE_STATUS { get; set; }

        /// <summary>
        /// 事件
        /// </summary>
        public T_CM_URGENT_EVENT Nav_UrgentEvent { get; set; }
    }
}
