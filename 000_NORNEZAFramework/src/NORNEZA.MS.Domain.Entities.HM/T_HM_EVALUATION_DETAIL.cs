using NORNEZA.MS.Domain.Enums;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 评价计划明细
    /// </summary>
    public class T_HM_EVALUATION_DETAIL : MesEntityBase
    {
        /// <summary>
        /// 评价计划
        /// </summary>
        public Guid? PLAN_ID { get; set; }

        /// <summary>
        /// 负责人
        /// </summary>
        public Guid? CHARGE_USER_ID { get; set; }

        /// <summary>
        /// 评价类型
        /// </summary>
        public HMRiskTypeEnmu RISK_TYPE { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime? START_TIME { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime? END_TIME { get; set; }

        /// <summary>
        /// 层级（多个以下划线分隔）
        /// </summary>
        public string LEVEL { get; set; }

        /// <summary>
        /// 区域
        /// </summary>
        public List<T_HM_EVALUATION_DETAIL_AREA> Nav_Areas { get; set; }

        /// <summary>
        /// 辨识对象
        /// </summary>
        public List<T_HM_EVALUATION_DETAIL_IDENTIFYING> Nav_Identifyings { get; set; }
    }
}
