/*
 * Hidden-table entry recording which page table a user's custom config hides columns in.
 */
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【USER_CUSTOM_CONFIG_H_TAB】
    /// </summary>
    [RedisKey(nameof(USER_CUSTOM_CONFIG_ID))]
    public class T_FM_USER_CUSTOM_CONFIG_H_TAB : MesEntityBase
    {
        public Guid PAGE_TABLE_ID { get; set; }

        /// <summary>
        /// Nullable parent config key, also named in RedisKey.
        /// </summary>
        public Guid? USER_CUSTOM_CONFIG_ID { get; set; }
    }
}
