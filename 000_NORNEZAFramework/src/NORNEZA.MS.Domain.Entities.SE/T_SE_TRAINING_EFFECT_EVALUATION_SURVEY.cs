using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.BaseData.Domain.Enums.PF;
using System.Collections.Generic;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Enums;
using System.ComponentModel.DataAnnotations.Schema;

namespace NORNEZA.MS.Domain.Entities.SE
{
    /// <summary>
    /// T_SE_TRAINING_EFFECT_EVALUATION_SURVEY
    /// </summary>
    public class T_SE_TRAINING_EFFECT_EVALUATION_SURVEY : MesEntityBase
    {
    

        /// <summary>
        /// 状态
        /// </summary>
        public SETrainningEffectSurveyStatus STATUS { get; set; }

        /// <summary>
        /// 截止时间
        /// </summary>
        public DateTime? END_TIME { get; set; }

        /// <summary>
        /// 发布方式
        /// </summary>
        [NotMapped]
        public string PUBLISH { get; set; }

        /// <summary>
        /// 结果
        /// </summary>
        public List<T_SE_TRAINING_EFFECT_EVALUATION_SURVEY_RESULTS> Nav_ResultList { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// 填写人
        /// </summary>
        public Guid? USER_ID { get; set; }

        /// <summary>
        /// 填写人
        /// </summary>
        [ForeignKey("USER_ID")]
        public T_FM_USER Nav_User { get; set; }

        /// <summary>
        /// 是否超期（统计时计算）
        /// </summary>
        [NotMapped]
        public int IS_OVERTIME { get; set; }


        /// <summary>
        /// 培训通知
        /// </summary>
        public Guid? NOTIFY_ID { get; set; }
    }
}
