using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.OP
{
    /// <summary>
    /// 【计费规则版本】
    /// </summary>
    public class T_OP_BILLING_RULE_VERSION : MesEntityBase
    {
        /// <summary>
        /// 计费规则
        /// </summary>
        public Guid? RULE_ID { get; set; }
    }
}
