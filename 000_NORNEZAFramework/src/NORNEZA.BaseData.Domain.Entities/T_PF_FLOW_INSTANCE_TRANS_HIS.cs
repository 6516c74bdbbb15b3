using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_FLOW_INSTANCE_TRANS_HIS
    /// </summary>
    public class T_PF_FLOW_INSTANCE_TRANS_HIS : MesEntityBase
    {
        /// <summary>
        /// 流程实例
        /// </summary>
        [ForeignKey(nameof(InstanceId))]
        public T_PF_FLOW_INSTANCE FlowInstance { get; set; }

        /// <summary>
        /// 流程实例ID
        /// </summary>
        public Guid? InstanceId { get; set; }
    }
}
