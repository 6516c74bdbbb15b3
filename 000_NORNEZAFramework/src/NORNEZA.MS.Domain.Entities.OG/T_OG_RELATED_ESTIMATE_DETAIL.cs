using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.OG
{
    /// <summary>
    /// 相关方评价明细
    /// </summary>
    public class T_OG_RELATED_ESTIMATE_DETAIL : MesEntityBase
    {
        /// <summary>
        /// 评价
        /// </summary>
        public Guid ESTIMATE_ID { get; set; }

        /// <summary>
        /// 评价项
        /// </summary>
        public Guid ITEM_ID { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public int NUM { get; set; }

        /// <summary>
        /// 评价项
        /// </summary>
        public T_OG_RELATED_ESTIMATE_ITEM Nav_Item { get; set; }

        /// <summary>
        /// 评价
        /// </summary>
        public T_OG_RELATED_ESTIMATE Nav_Estimate { get; set; }
    }
}
