using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.OP
{
    /// <summary>
    /// 【计费规则】
    /// </summary>
    public class T_OP_BILLING_RULE : MesEntityBase
    {
        /// <summary>
        /// 当前版本
        /// </summary>
        public Guid? VERSION_ID { get; set; }

        /// <summary>
        /// 当前版本
        /// </summary>
        public T_OP_BILLING_RULE_VERSION Nav_Version { get; set; }

        /// <summary>
        /// 版本
        /// </summary>
        [ForeignKey(nameof(T_OP_BILLING_RULE_VERSION.RULE_ID))]
        public ICollection<T_OP_BILLING_RULE_VERSION> Nav_Versions { get; set; }
    }
}
