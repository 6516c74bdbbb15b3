using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.SE
{
    /// <summary>
    /// 培训效果评估结果
    /// </summary>
    public class T_SE_TRAINING_EFFECT_EVALUATION_RESULT : MesEntityBase
    {
        /// <summary>
        /// 培训效果评估
        /// </summary>
        public Guid EVALUATION_ID { get; set; }

        /// <summary>
        /// 好评占比（如 60%）
        /// </summary>
        public string GOOD_RATION { get; set; }

        /// <summary>
        /// 较好占比（如 20%）
        /// </summary>
        public string BETTER_RATION { get; set; }
    }
}
