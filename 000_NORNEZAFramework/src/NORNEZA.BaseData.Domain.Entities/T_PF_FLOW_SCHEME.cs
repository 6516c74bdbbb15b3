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
    }
}
