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
    /// T_SE_TRAIN_SURVEY_DEMAND_ITEM
    /// </summary>
    public class T_SE_TRAIN_SURVEY_DEMAND_ITEM : MesEntityBase
    {
    

        /// <summary>
        /// 个人需求
        /// </summary>
        public Guid DEMAND_ID { get; set; }

        /// <summary>
        /// 个人需求
        /// </summary>
        [ForeignKey(nameof(DEMAND_ID))]
        public T_SE_TRAIN_SURVEY_LIST_DEMAND Nav_DEMAND { get; set; }

        /// <summary>
        /// 需求内容
        /// </summary>
        public Guid? POINT_ID { get; set; }
    }
}
