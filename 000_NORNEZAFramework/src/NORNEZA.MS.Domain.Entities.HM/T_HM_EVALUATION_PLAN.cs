using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// HM_EVALUATION_PLAN
    /// </summary>
    public class T_HM_EVALUATION_PLAN : MesEntityBase
    {
        /// <summary>
        /// 计划明细
        /// </summary>
        public List<T_HM_EVALUATION_DETAIL> Nav_Details { get; set; }
    }
}
