namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// 审批流程的参数
    /// </summary>
    public class PermitFlowParam
    {
        /// <summary>
        /// 流程实例
        /// </summary>
        public Guid FlowId { get; set; }

        /// <summary>
        /// 驳回到的节点（从 1 起；空为上一节点）
        /// </summary>
        public int? NodeRejectStep { get; set; }

        /// <summary>
        /// 审批意见
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 审批人
        /// </summary>
        public Guid? UserId { get; set; }

        /// <summary>
        /// 审批人姓名
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 0 同意，1 不同意，2 驳回
        /// </summary>
        public int PermitStatus { get; set; }
    }
}
