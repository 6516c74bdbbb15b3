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
    /// T_SE_DEP_TRAIN_PLAN_CONTENT
    /// </summary>
    public class T_SE_DEP_TRAIN_PLAN_CONTENT : MesEntityBase
    {
    

        /// <summary>
        /// 明细
        /// </summary>
        public Guid DEP_TRAIN_PLAN_DETAIL_ID { get; set; }

        /// <summary>
        /// 明细
        /// </summary>
        [ForeignKey(nameof(DEP_TRAIN_PLAN_DETAIL_ID))]
        public T_SE_DEP_TRAIN_PLAN_DETAIL Nav_DepTrainPlanDetail { get; set; }

        /// <summary>
        /// 培训内容
        /// </summary>
        public Guid? CONTENT_ID { get; set; }
    }
}
