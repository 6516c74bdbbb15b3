using NORNEZA.BaseData.Domain.Entities;

namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// FlowResponse
    /// </summary>
    public class FlowResponse
    {
        /// <summary>
        /// 流程实例
        /// </summary>
        public T_PF_FLOW_INSTANCE Instance { get; set; }

        /// <summary>
        /// 流程模板
        /// </summary>
        public T_PF_FLOW_SCHEME Scheme { get; set; }
    }
}
