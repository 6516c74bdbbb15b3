using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// HM_ORDINARY_TASK_DETAIL_RISK
    /// </summary>
    public class T_HM_ORDINARY_TASK_DETAIL_RISK : MesEntityBase
    {

        /// <summary>
        /// 明细
        /// </summary>
        public Guid? ORDINARY_TASK_DETAIL_ID { get; set; }
    }
}
