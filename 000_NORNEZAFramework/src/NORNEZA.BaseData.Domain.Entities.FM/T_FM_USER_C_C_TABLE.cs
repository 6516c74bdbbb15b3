using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【USER_C_C_TABLE】
    /// </summary>
    [RedisKey(nameof(PAGE_TABLE_ID))]
    public class T_FM_USER_C_C_TABLE : MesEntityBase
    {
        /// <summary>
        /// 用户自定义配置ID
        /// </summary>
        public Guid USER_CUSTOM_CONFIG_ID { get; set; }

        /// <summary>
        /// 表格ID
        /// </summary>
        public Guid PAGE_TABLE_ID { get; set; }

        /// <summary>
        /// 默认分页大小
        /// </summary>
        public int PAGE_SIZE { get; set; }
    }
}
