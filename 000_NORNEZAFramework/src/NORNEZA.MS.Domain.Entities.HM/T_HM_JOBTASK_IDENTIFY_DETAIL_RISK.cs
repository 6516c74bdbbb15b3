using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 作业活动辨识作业危害表
    /// </summary>
    public class T_HM_JOBTASK_IDENTIFY_DETAIL_RISK : MesEntityBase
    {
        /// <summary>
        /// 明细
        /// </summary>
        public Guid? JOBTASK_IDENTIFY_DETAIL_ID { get; set; }
    }
}
