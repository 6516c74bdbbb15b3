using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Enums;
using System.ComponentModel.DataAnnotations.Schema;

namespace NORNEZA.MS.Domain.Entities.SE
{
    /// <summary>
    /// T_SE_TRAIN_SURVEY_POINT
    /// </summary>
    public class T_SE_TRAIN_SURVEY_POINT : MesEntityBase
    {
    

        /// <summary>
        /// 培训需求调查
        /// </summary>
        public Guid SURVEY_ID { get; set; }

        /// <summary>
        /// 培训需求调查
        /// </summary>
        [ForeignKey(nameof(SURVEY_ID))]
        public T_SE_TRAIN_SURVEY Nav_Survey { get; set; }

        /// <summary>
        /// 调查内容
        /// </summary>
        public Guid? POINT_ID { get; set; }

        /// <summary>
        /// 调查内容
        /// </summary>
        [ForeignKey(nameof(POINT_ID))]
        public T_SE_TEST_ENUM_POINT Nav_Point { get; set; }
    }
}
