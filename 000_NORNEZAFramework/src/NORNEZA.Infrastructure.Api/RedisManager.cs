using StackExchange.Redis;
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

        /// <summary>
        /// 组织的缓存登记表（Redis 哈希）：名称为登记的键名，值为缓存所在的 Redis 键
        /// </summary>
        public string GetListName(Guid orgId) => "RedisListKeys_" + orgId;

        /// <summary>
        /// 组织登记的所有缓存
        /// </summary>
        public List<HashEntry> GetListKeys(Guid orgId)
            => (Client.HGetAll(GetListName(orgId)) ?? new Dictionary<string, string>()).OrderBy(t => t.Key).Select(t => new HashEntry(t.Key, t.Value)).ToList();

        /// <summary>
        /// 是否登记了该缓存
        /// </summary>
        public bool ExistsListKeys(Guid orgId, string name) => !string.IsNullOrEmpty(name) && Client.HExists(GetListName(orgId), name);

        /// <summary>
        /// 登记的缓存所在的 Redis 键
        /// </summary>
        public string GetListKey(Guid orgId, string name) => Client.HGet(GetListName(orgId), name);

        /// <summary>
        /// 取消登记
        /// </summary>
        public bool DeleteListKeys(Guid orgId, string name) => Client.HDel(GetListName(orgId), name) > 0;
    }
}
