using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【USER_C_C_EDIT】
    /// </summary>
    [RedisKey(nameof(PAGE_EDIT_ID))]
    public class T_FM_USER_C_C_EDIT : MesEntityBase
    {
        /// <summary>
        /// 用户自定义配置ID
        /// </summary>
        public Guid USER_CUSTOM_CONFIG_ID { get; set; }

        /// <summary>
        /// 单页编辑ID
        /// </summary>
        public Guid PAGE_EDIT_ID { get; set; }
    }
}
