using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.OP
{
    /// <summary>
    /// 【版本租户】
    /// </summary>
    public class T_OP_VERSION_TENANT : MesEntityBase
    {
    

        /// <summary>
        /// 租户
        /// </summary>
        public Guid TENANT_ID { get; set; }

        /// <summary>
        /// 版本
        /// </summary>
        public Guid VERSION_ID { get; set; }

        /// <summary>
        /// 确认人
        /// </summary>
        public Guid? CONFIRM_USER { get; set; }

        /// <summary>
        /// 确认时间
        /// </summary>
        public DateTime? CONFIRM_DATE { get; set; }

        /// <summary>
        /// 1：已解绑
        /// </summary>
        public int IS_DELETE { get; set; }
    }
}
