using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.OP
{
    /// <summary>
    /// 【租户有效期续费】
    /// </summary>
    public class T_OP_TENANT_EXPIRATION : MesEntityBase
    {
        /// <summary>
        /// 租户
        /// </summary>
        public Guid TENANT_ID { get; set; }

        /// <summary>
        /// 单位（1 年，其他 月）
        /// </summary>
        public int UNIT { get; set; }

        /// <summary>
        /// 时长
        /// </summary>
        public int DURATION { get; set; }

        /// <summary>
        /// 续费前到期时间
        /// </summary>
        public DateTime? LAST_TIME { get; set; }

        /// <summary>
        /// 续费后到期时间
        /// </summary>
        public DateTime? EXPIRATION_TIME { get; set; }
    }
}
