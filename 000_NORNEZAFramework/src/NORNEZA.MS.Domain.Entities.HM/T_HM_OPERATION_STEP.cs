using NORNEZA.MS.Domain.Enums;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 【T_HM_OPERATION_STEP】
    /// HM_OPERATION_STEP
    /// </summary>
    public class T_HM_OPERATION_STEP : MesEntityBase
    {

        /// <summary>
        /// NAME
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// STATUS
        /// </summary>
        public CommonStatusEnum STATUS { get; set; }


        /// <summary>
        /// 安全确认
        /// </summary>
        public List<T_HM_OPERATION_STEP_SAFE_CONFIRM> Nav_SafeConfirms { get; set; }


        /// <summary>
        /// 安全措施
        /// </summary>
        public List<T_HM_OPERATION_STEP_SAFE_MEASURE> Nav_SafeMeasures { get; set; }


        /// <summary>
        /// 处置措施
        /// </summary>
        public List<T_HM_OPERATION_STEP_DEAL_MEASURE> Nav_DealMeasures { get; set; }
    }
}
