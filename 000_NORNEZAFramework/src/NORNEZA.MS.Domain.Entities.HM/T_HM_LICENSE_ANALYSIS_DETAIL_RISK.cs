using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 作业活动辨识VIEW危害
    /// </summary>
    public class T_HM_LICENSE_ANALYSIS_DETAIL_RISK : MesEntityBase
    {

        /// <summary>
        /// 明细
        /// </summary>
        public Guid? LICENSE_ANALYSIS_DETAIL_ID { get; set; }
    }
}
