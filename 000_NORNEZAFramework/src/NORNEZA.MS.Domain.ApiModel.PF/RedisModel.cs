using StackExchange.Redis;

namespace NORNEZA.MS.Domain.ApiModel.PF
{
    /// <summary>
    /// 登记的缓存
    /// </summary>
    public class RedisModel
    {
        /// <summary>
        /// 登记的键名
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// 登记项（名称与缓存所在的 Redis 键）
        /// </summary>
        public HashEntry HashEntry { get; set; }
    }
}
