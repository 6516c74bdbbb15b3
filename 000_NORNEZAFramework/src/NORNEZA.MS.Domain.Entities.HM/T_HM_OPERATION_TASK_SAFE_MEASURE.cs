using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 【T_HM_OPERATION_TASK_SAFE_MEASURE】
    /// </summary>
    public class T_HM_OPERATION_TASK_SAFE_MEASURE : MesEntityBase
    {

        /// <summary>
        /// NAME
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// NUM
        /// </summary>
        public int NUM { get; set; }

        /// <summary>
        /// OPERATION_LINK_ID
        /// </summary>
        public Guid? OPERATION_LINK_ID { get; set; }

        /// <summary>
        /// CODE
        /// </summary>
        public string CODE { get; set; }
    }
}
