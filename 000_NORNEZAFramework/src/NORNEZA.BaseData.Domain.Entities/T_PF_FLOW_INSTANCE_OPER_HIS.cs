using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_FLOW_INSTANCE_OPER_HIS
    /// </summary>
    public class T_PF_FLOW_INSTANCE_OPER_HIS : MesEntityBase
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


        /// <summary>
        /// 操作内容：【节点】【结果】意见
        /// </summary>
        public string Content { get; set; }


        /// <summary>
        /// 操作人
        /// </summary>
        public Guid? CreateUserId { get; set; }


        /// <summary>
        /// 操作人姓名
        /// </summary>
        public string CreateUserName { get; set; }
    }
}
