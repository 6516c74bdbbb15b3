using NORNEZA.BaseData.Domain.Entities;

namespace NORNEZA.BaseData.Domain.ApiModel.Flow
{
    /// <summary>
    /// 流程实例的一页
    /// </summary>
    public class QueryFlowInstanceResult
    {
        /// <summary>
        /// 本页的流程实例
        /// </summary>
        public List<T_PF_FLOW_INSTANCE> Items { get; set; }

        /// <summary>
        /// 总条数
        /// </summary>
        public int TotalCount { get; set; }
    }
}
