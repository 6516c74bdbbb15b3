using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// 【流程】
    /// </summary>
    public class T_PF_FLOW_SCHEME : MesEntityBase
    {
        /// <summary>
        /// 表单ID
        /// </summary>
        public Guid? FrmId { get; set; }

        /// <summary>
        /// 流程节点：JSON 字符串数组，按审批顺序的节点名称
        /// </summary>
        public string SchemeContent { get; set; }
    }
}
