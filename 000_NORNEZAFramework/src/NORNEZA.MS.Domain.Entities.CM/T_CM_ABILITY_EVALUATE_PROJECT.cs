using NORNEZA.Infrastructure.Core;
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.CM
{
    /// <summary>
    /// 应急能力评估明细
    /// </summary>
    public class T_CM_ABILITY_EVALUATE_PROJECT : MesEntityBase
    {
        /// <summary>
        /// 评估
        /// </summary>
        public Guid EVALUATE_ID { get; set; }

        /// <summary>
        /// 评估项目
        /// </summary>
        public Guid PROJECT_ID { get; set; }

        /// <summary>
        /// 评估情况
        /// </summary>
        public int? PLATFORM_TYPE { get; set; }

        /// <summary>
        /// 评估项目
        /// </summary>
        [ForeignKey(nameof(PROJECT_ID))]
        public T_CM_ABILITY_PROJECT Nav_EvaluateProject { get; set; }

        /// <summary>
        /// 评估
        /// </summary>
        public T_CM_ABILITY_EVALUATE Nav_Evaluate { get; set; }
    }
}
