using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 作业指导书作业步骤危险的处理措施表
    /// </summary>
    public class T_HM_OPERATION_STEP_DEAL_MEASURE : MesEntityBase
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
