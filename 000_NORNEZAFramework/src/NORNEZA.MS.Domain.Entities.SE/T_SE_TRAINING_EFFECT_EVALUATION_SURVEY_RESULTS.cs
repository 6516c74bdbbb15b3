using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.MS.Domain.Entities.SC;
using System.ComponentModel.DataAnnotations.Schema;

namespace NORNEZA.MS.Domain.Entities.SE
{
    /// <summary>
    /// 培训效果评估调查结果
    /// </summary>
    public class T_SE_TRAINING_EFFECT_EVALUATION_SURVEY_RESULTS : MesEntityBase
    {
    

        /// <summary>
        /// 调查
        /// </summary>
        public Guid TRAINING_EFFECT_EVALUATION_SURVEY_ID { get; set; }


        /// <summary>
        /// 调查
        /// </summary>
        [ForeignKey(nameof(TRAINING_EFFECT_EVALUATION_SURVEY_ID))]
        public T_SE_TRAINING_EFFECT_EVALUATION_SURVEY Nav_Survey { get; set; }


        /// <summary>
        /// 调查题目
        /// </summary>
        public Guid? SUBJECT_ID { get; set; }


        /// <summary>
        /// 调查题目
        /// </summary>
        [ForeignKey(nameof(SUBJECT_ID))]
        public T_SE_TRAINING_SURVEY_SUBJECT Nav_Subject { get; set; }


        /// <summary>
        /// 结果
        /// </summary>
        public int RESULT { get; set; }
    }
}
