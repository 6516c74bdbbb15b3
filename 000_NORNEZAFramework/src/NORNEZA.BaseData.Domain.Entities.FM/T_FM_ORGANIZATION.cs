using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【ORGANIZATION】
    /// </summary>
    public class T_FM_ORGANIZATION : TreeEntityBase<T_FM_ORGANIZATION>
    {
        public string NAME { get; set; }

        /// <summary>
        /// 编码
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// 租户编码
        /// </summary>
        public string TENANT_CODE { get; set; }

        /// <summary>
        /// 启用状态
        /// </summary>
        public int ENABLE_STATUS { get; set; }

        /// <summary>
        /// 组织类型
        /// </summary>
        public int ENTITY_ORG_TPYE { get; set; }

        /// <summary>
        /// 流程状态
        /// </summary>
        public int FLOW_STATUS { get; set; }

        /// <summary>
        /// 流程发送状态
        /// </summary>
        public int FLOW_SEND_STATUS { get; set; }

        /// <summary>
        /// 组织对应的部门路径
        /// </summary>
        public string DEPARTMENT_PATH { get; set; }
    }
}
