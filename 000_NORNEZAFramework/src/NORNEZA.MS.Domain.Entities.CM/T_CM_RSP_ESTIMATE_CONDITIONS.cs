using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.CM
{
    /// <summary>
    /// 应急响应评估情况
    /// </summary>
    public class T_CM_RSP_ESTIMATE_CONDITIONS : MesEntityBase
    {
        /// <summary>
        /// 评估
        /// </summary>
        public Guid ESTIMATE_ID { get; set; }

        /// <summary>
        /// 响应情况
        /// </summary>
        public Guid? RSP_ESTIMATE_CONDITION_ID { get; set; }

        /// <summary>
        /// 结果
        /// </summary>
        public int? RSP_CONDITION_STATUS { get; set; }

        /// <summary>
        /// 行号
        /// </summary>
        public int ROW_NO { get; set; }

        /// <summary>
        /// 响应情况
        /// </summary>
        public T_CM_RSP_ESTIMATE_CONDITION Nav_RspEstimateCondition { get; set; }

        /// <summary>
        /// 评估
        /// </summary>
        public T_CM_RSP_ESTIMATE Nav_Estimate { get; set; }
    }
}
