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
    }
}
