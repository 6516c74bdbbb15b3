namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// VerificationReq
    /// </summary>
    public class VerificationReq
    {
        /// <summary>
        /// 流程实例ID
        /// </summary>
        public string FlowInstanceId { get; set; }

        /// <summary>
        /// 驳回到的节点（从 1 起；空为上一节点）
        /// </summary>
        public int? NodeRejectStep { get; set; }

        /// <summary>
        /// 审批意见
        /// </summary>
        public string VerificationOpinion { get; set; }

        /// <summary>
        /// 审批人
        /// </summary>
        public Guid? UserId { get; set; }

        /// <summary>
        /// 审批人姓名
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 审批结果：1 同意，2 不同意，3 驳回
        /// </summary>
        public string VerificationFinally { get; set; }
    }
}
