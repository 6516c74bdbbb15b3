using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// 【T_PF_APPROVE】
    /// 审批流表
    /// </summary>
    public class T_PF_APPROVE : MesEntityBase
    {
        /// <summary>
        /// 业务数据
        /// </summary>
        public Guid DATA_ID { get; set; }

        /// <summary>
        /// 审批编号
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// 审批名称
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// 审批表单
        /// </summary>
        public string APPROVE_CODE { get; set; }

        /// <summary>
        /// 审批状态（0 等待审批 1 审批完毕 2 驳回）
        /// </summary>
        public int APPROVE_STATUS { get; set; }

        /// <summary>
        /// 回调接口
        /// </summary>
        public string CALLBACK_INTERFACE { get; set; }

        /// <summary>
        /// 审批明细
        /// </summary>
        public ICollection<T_PF_APPROVE_DETAIL> Nav_ApproveDetails { get; set; }
    }
}
