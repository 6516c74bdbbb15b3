using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// 【T_PF_APPROVE_TEMP_DETAIL】
    /// </summary>
    public class T_PF_APPROVE_TEMP_DETAIL : MesEntityBase
    {
        /// <summary>
        /// 审批模板
        /// </summary>
        public Guid? APPROVE_TEMP_ID { get; set; }

        /// <summary>
        /// 节点序号
        /// </summary>
        public int NUM { get; set; }

        /// <summary>
        /// 节点名称
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// 审批人
        /// </summary>
        public Guid? APPROVE_USER_ID { get; set; }
    }
}
