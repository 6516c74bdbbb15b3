using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_FLOW_INSTANCE
    /// </summary>
    public class T_PF_FLOW_INSTANCE : MesEntityBase
    {
        /// <summary>
        /// 表单ID
        /// </summary>
        public Guid? FrmId { get; set; }

        /// <summary>
        /// 流程模板
        /// </summary>
        public Guid? InstanceSchemeId { get; set; }


        /// <summary>
        /// 说明
        /// </summary>
        public string Description { get; set; }


        /// <summary>
        /// 业务数据
        /// </summary>
        public Guid? EntityId { get; set; }


        /// <summary>
        /// 业务数据的实体名
        /// </summary>
        public string EntityName { get; set; }


        /// <summary>
        /// 当前节点的序号（从 0 起；等于节点数时流程已走完）
        /// </summary>
        public int ActivityNum { get; set; }


        /// <summary>
        /// 当前节点名称
        /// </summary>
        public string ActivityName { get; set; }


        /// <summary>
        /// 0 运行中，1 已完成，3 不同意
        /// </summary>
        public int IsFinish { get; set; }
    }
}
