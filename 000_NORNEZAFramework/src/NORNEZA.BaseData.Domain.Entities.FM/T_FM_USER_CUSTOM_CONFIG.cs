/*
 * Root of a user's custom settings, with its RedisKey attribute set on USER_ID.
 */
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【USER_CUSTOM_CONFIG】
    /// </summary>
    [RedisKey(nameof(USER_ID))]
    public class T_FM_USER_CUSTOM_CONFIG : MesEntityBase
    {
        /// <summary>
        /// Nullable owner key.
        /// </summary>
        public Guid? USER_ID { get; set; }
    }
}
