using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.CM
{
    /// <summary>
    /// 应急事件影响范围
    /// </summary>
    public class T_CM_URGENT_AREAR_INFLUENCE : MesEntityBase
    {
        /// <summary>
        /// 事件
        /// </summary>
        public Guid URGENT_EVENT_ID { get; set; }

        /// <summary>
        /// 影响范围
        /// </summary>
        public Guid? COVERAGE_INFLUENCE_ID { get; set; }

        /// <summary>
        /// 影响范围
        /// </summary>
        public T_CM_COVERAGE_INFLUENCE Nav_CoverageInfluence { get; set; }
    }
}
