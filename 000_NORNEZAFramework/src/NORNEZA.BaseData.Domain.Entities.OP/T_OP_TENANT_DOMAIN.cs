using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.OP
{
    /// <summary>
    /// 【租户域名】
    /// </summary>
    public class T_OP_TENANT_DOMAIN : MesEntityBase
    {
        /// <summary>
        /// 域名
        /// </summary>
        public string DOMAIN_NAME { get; set; }

        /// <summary>
        /// 租户
        /// </summary>
        public Guid? TENANT_ID { get; set; }

        /// <summary>
        /// 租户
        /// </summary>
        public T_OP_TENANT Nav_Tenant { get; set; }
    }
}
