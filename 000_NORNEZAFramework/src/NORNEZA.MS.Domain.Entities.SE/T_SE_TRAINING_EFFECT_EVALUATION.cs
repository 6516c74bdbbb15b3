using NORNEZA.Infrastructure.Core;
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.SE
{
    /// <summary>
    /// 培训效果评估
    /// </summary>
    public class T_SE_TRAINING_EFFECT_EVALUATION : MesEntityBase
    {
        /// <summary>
        /// 培训通知
        /// </summary>
        public Guid? SURVEY_ID { get; set; }

        /// <summary>
        /// 评估结果
        /// </summary>
        [ForeignKey("EVALUATION_ID")]
        public List<T_SE_TRAINING_EFFECT_EVALUATION_RESULT> Nav_ResultList { get; set; }
    }
}
