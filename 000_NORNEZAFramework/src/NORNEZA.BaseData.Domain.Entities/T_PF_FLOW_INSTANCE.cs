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
    }
}
