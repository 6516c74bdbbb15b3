using NORNEZA.Infrastructure.Api.Redis;

namespace NORNEZA.Infrastructure.Api
{
    /// <summary>
    /// Redis 管理（单例），共用 CsRedisManager 的客户端
    /// </summary>
    public class RedisManager
    {
        /// <summary>
        /// 客户端
        /// </summary>
        public CSRedis.CSRedisClient Client => CsRedisManager.GetClient();
    }
}
