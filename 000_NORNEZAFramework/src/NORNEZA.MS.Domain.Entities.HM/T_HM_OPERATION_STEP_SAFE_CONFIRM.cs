using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 作业步骤-安全确认表
    /// </summary>
    public class T_HM_OPERATION_STEP_SAFE_CONFIRM : MesEntityBase
    {

        /// <summary>
        /// 作业步骤
        /// </summary>
        public Guid? OPERATION_STEP_ID { get; set; }

        /// <summary>
        /// 作业环节
        /// </summary>
        public Guid? OPERATION_LINK_ID { get; set; }
    }
}
