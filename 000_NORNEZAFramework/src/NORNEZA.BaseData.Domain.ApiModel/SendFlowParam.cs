namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// 发送流程的参数
    /// </summary>
    public class SendFlowParam
    {
        /// <summary>
        /// 流程模板
        /// </summary>
        public Guid FlowSchemeId { get; set; }

        /// <summary>
        /// 组织
        /// </summary>
        public Guid? OrgId { get; set; }

        /// <summary>
        /// 业务数据
        /// </summary>
        public Guid EntityId { get; set; }

        /// <summary>
        /// 说明
        /// </summary>
        public string Description { get; set; }
    }
}
