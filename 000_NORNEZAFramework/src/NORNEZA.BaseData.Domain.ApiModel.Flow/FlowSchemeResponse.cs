using NORNEZA.BaseData.Domain.Entities;

namespace NORNEZA.BaseData.Domain.ApiModel.Flow
{
    /// <summary>
    /// 流程模板
    /// </summary>
    public class FlowSchemeResponse
    {
        /// <summary>
        /// 模板
        /// </summary>
        public T_PF_FLOW_SCHEME Scheme { get; set; }
    }
}
