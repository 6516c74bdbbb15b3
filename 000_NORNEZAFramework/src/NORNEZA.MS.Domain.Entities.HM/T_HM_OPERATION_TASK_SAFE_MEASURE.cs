using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 【T_HM_OPERATION_TASK_SAFE_MEASURE】
    /// </summary>
    public class T_HM_OPERATION_TASK_SAFE_MEASURE : MesEntityBase
    {
        /// <summary>
        /// 作业环节
        /// </summary>
        public Guid? OPERATION_LINK_ID { get; set; }
    }
}
