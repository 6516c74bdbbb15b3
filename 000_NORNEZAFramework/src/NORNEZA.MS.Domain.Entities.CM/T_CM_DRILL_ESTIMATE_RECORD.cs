using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.CM
{
    /// <summary>
    /// 演练效果评估结果
    /// </summary>
    public class T_CM_DRILL_ESTIMATE_RECORD : MesEntityBase
    {
        /// <summary>
        /// 评估
        /// </summary>
        public Guid ESTIMEATE_ID { get; set; }

        /// <summary>
        /// 评估项
        /// </summary>
        public Guid? ITEM_ID { get; set; }

        /// <summary>
        /// 评价结果
        /// </summary>
        public int? SCORE { get; set; }

        /// <summary>
        /// 评估项
        /// </summary>
        public T_CM_DRILL_ESTIMATE_ITEM_TYPE Nav_Item { get; set; }

        /// <summary>
        /// 评估
        /// </summary>
        public T_CM_DRILL_ESTIMATE Nav_Estimeate { get; set; }
    }
}
