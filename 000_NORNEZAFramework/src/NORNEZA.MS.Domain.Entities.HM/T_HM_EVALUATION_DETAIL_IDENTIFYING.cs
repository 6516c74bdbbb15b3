using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 评价计划明细辨识对象
    /// </summary>
    public class T_HM_EVALUATION_DETAIL_IDENTIFYING : MesEntityBase
    {
        /// <summary>
        /// 评价计划明细
        /// </summary>
        public Guid? EVALUATION_DETAIL_ID { get; set; }

        /// <summary>
        /// 辨识对象
        /// </summary>
        public Guid? IDENTIFYING_ID { get; set; }
    }
}
