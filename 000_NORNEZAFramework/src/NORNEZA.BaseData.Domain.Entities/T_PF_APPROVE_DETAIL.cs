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
        /// APPROVE_ID
        /// </summary>
        public Guid APPROVE_ID { get; set; }


        /// <summary>
        /// APPROVE_USER_ID
        /// </summary>
        public Guid? APPROVE_USER_ID { get; set; }


        /// <summary>
        /// NUM
        /// </summary>
        public int NUM { get; set; }


        /// <summary>
        /// IS_CURRENT
        /// </summary>
        public bool IS_CURRENT { get; set; }


        /// <summary>
        /// NODE_APPROVE_STATUS
        /// </summary>
        public int NODE_APPROVE_STATUS { get; set; }


        /// <summary>
        /// CONTEXT
        /// </summary>
        public string CONTEXT { get; set; }
    }
}
