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
    /// T_SE_YEAR_TRAIN_PLAN_FILE
    /// </summary>
    public class T_SE_YEAR_TRAIN_PLAN_FILE : MesEntityBase
    {
    

        /// <summary>
        /// 年度培训计划
        /// </summary>
        public Guid YEAR_TRAIN_PLAN_ID { get; set; }

        /// <summary>
        /// 年度培训计划
        /// </summary>
        [ForeignKey(nameof(YEAR_TRAIN_PLAN_ID))]
        public T_SE_YEAR_TRAIN_PLAN Nav_YearTrainPlan { get; set; }

        /// <summary>
        /// 附件
        /// </summary>
        public Guid? IMG_FILE_ID { get; set; }

        /// <summary>
        /// 附件
        /// </summary>
        [ForeignKey(nameof(IMG_FILE_ID))]
        public T_PF_IMG_FILE Nav_ImgFile { get; set; }
    }
}
