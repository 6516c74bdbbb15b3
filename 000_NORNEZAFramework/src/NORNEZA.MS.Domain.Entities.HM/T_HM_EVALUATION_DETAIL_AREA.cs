using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 评价计划明细区域
    /// </summary>
    public class T_HM_EVALUATION_DETAIL_AREA : MesEntityBase
    {
        /// <summary>
        /// 评价计划明细
        /// </summary>
        public Guid? EVALUATION_DETAIL_ID { get; set; }

        /// <summary>
        /// 区域
        /// </summary>
        public Guid? AREA_ID { get; set; }
    }
}
