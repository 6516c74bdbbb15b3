namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// VerificationPassBatchReq
    /// </summary>
    public class VerificationPassBatchReq
    {
        /// <summary>
        /// 流程实例ID，以“,”分割
        /// </summary>
        public string Ids { get; set; }

        /// <summary>
        /// 审批人
        /// </summary>
        public Guid? UserId { get; set; }

        /// <summary>
        /// 审批人姓名
        /// </summary>
        public string UserName { get; set; }
    }
}
