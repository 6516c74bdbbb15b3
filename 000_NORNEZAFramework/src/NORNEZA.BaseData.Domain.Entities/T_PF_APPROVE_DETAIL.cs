using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// 【T_PF_APPROVE_DETAIL】
    /// 审批明细
    /// </summary>
    public class T_PF_APPROVE_DETAIL : MesEntityBase
    {
        /// <summary>
        /// 审批
        /// </summary>
        public Guid? APPROVE_ID { get; set; }

        /// <summary>
        /// 审批
        /// </summary>
        public T_PF_APPROVE Nav_Approve { get; set; }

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

        /// <summary>
        /// 是否当前节点
        /// </summary>
        public bool IS_CURRENT { get; set; }

        /// <summary>
        /// 节点状态（0 未完成 1 已完成 2 驳回）
        /// </summary>
        public int NODE_APPROVE_STATUS { get; set; }

        /// <summary>
        /// 审批时间
        /// </summary>
        public DateTime? NODE_APPROVE_TIME { get; set; }

        /// <summary>
        /// 审批意见
        /// </summary>
        public string CONTEXT { get; set; }
    }
}
