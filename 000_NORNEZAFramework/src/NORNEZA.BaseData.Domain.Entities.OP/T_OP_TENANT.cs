using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.OP
{
    /// <summary>
    /// 【租户】
    /// </summary>
    public class T_OP_TENANT : MesEntityBase
    {
        /// <summary>
        /// 编码
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// 是否模板
        /// </summary>
        public bool IS_TEMPLATE { get; set; }

        /// <summary>
        /// 启用状态
        /// </summary>
        public int ENABLE_STATUS { get; set; }

        /// <summary>
        /// 租户数据库
        /// </summary>
        public Guid? DB_CONN_ID { get; set; }

        /// <summary>
        /// 租户数据库
        /// </summary>
        [ForeignKey(nameof(DB_CONN_ID))]
        public T_OP_TENANT_DB_CONN Nav_TenantDB { get; set; }

        /// <summary>
        /// 到期时间
        /// </summary>
        public DateTime EXPIRATION_TIME { get; set; }

        /// <summary>
        /// 租户管理员
        /// </summary>
        public Guid? USER_ID { get; set; }

        /// <summary>
        /// 模板租户
        /// </summary>
        public Guid? TEMPLATE_ID { get; set; }

        /// <summary>
        /// 域名
        /// </summary>
        [InverseProperty(nameof(T_OP_TENANT_DOMAIN.Nav_Tenant))]
        public ICollection<T_OP_TENANT_DOMAIN> Nav_Domains { get; set; }
    }
}
