using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 行政许可风险分析用的作业活动辨识VIEW
    /// </summary>
    public class T_HM_LICENSE_ANALYSIS_DETAIL : MesEntityBase
    {
        /// <summary>
        /// LICENSE_ANALYSIS_ID
        /// </summary>
        public Guid? LICENSE_ANALYSIS_ID { get; set; }
    }
}
