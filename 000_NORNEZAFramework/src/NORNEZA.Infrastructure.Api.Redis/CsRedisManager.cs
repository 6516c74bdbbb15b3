/*
 * Holds one lazily built CSRedisClient for the whole process and exposes thin key and string
 * helpers over it. Each helper goes through GetClient, so the first call to any of them builds the
 * client from configuration. Values are serialized with a JSON serializer that skips reference
 * loops.
 */
using CSRedis;
using NORNEZA.Infrastructure.Api;

namespace NORNEZA.Infrastructure.Api.Redis
{
    /// <summary>
    /// Redis 访问（CSRedisCore），连接串取自 RedisStrings:RedisConnectionString
    /// </summary>
    public static class CsRedisManager
    {
        private static readonly object SyncRoot = new object();
        private static CSRedisClient client;

        /// <summary>
        /// 客户端
        /// </summary>
        public static CSRedisClient GetClient()
        {
            if (client == null)
            {
                // Double-checked locking: the outer test skips the lock once the client exists,
                // and the inner test stops two threads that both saw null from building two
                // clients.
                lock (SyncRoot)
                {
                    if (client == null)
                    {
                        // Each comma-separated entry becomes one node string with fixed options,
                        // so "h1:6379,h2:6379" gives two entries. One entry makes a plain client,
                        // and several make a client spread across those nodes.
                        var connects = ConfigurationManager.RedisStrings["RedisConnectionString"].Split(',')
                            .Select(t => t + ",defaultDatabase=0,poolsize=100,writeBuffer=10240").ToArray();
                        var redis = connects.Length == 1 ? new CSRedisClient(connects[0]) : new CSRedisClient(null, connects);
                        // 对象以 JSON 存入：导航的回指（如列的过滤指回列）不写入
                        redis.CurrentSerialize = value => Newtonsoft.Json.JsonConvert.SerializeObject(value, new Newtonsoft.Json.JsonSerializerSettings { ReferenceLoopHandling = Newtonsoft.Json.ReferenceLoopHandling.Ignore });
                        // The client is published only after the serializer is set, so no thread
                        // receives a half-configured client.
                        client = redis;
                    }
                }
            }
            return client;
        }

        public static bool KeyExists(string key) => GetClient().Exists(key);

        /// <summary>
        /// Del returns how many keys it removed, so a missing key gives false.
        /// </summary>
        public static bool KeyDelete(string key) => GetClient().Del(key) > 0;

        public static string StringGet(string key) => GetClient().Get(key);

        public static T StringGet<T>(string key) => GetClient().Get<T>(key);

        /// <summary>
        /// 写入，expireSeconds 为 -1 时不过期
        /// </summary>
        public static bool StringSet<T>(string key, T value, int expireSeconds = -1) => GetClient().Set(key, value, expireSeconds);

        /// <summary>
        /// 异步写入，expireSeconds 为 -1 时不过期
        /// </summary>
        public static System.Threading.Tasks.Task<bool> StringSetAsync<T>(string key, T value, int expireSeconds = -1) => GetClient().SetAsync(key, value, expireSeconds);
    }
}
