/*
 * Attribute naming the column by which an entity type is grouped for caching; subclasses inherit
 * it.
 */
namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 实体按哪一列分组缓存（GetEntitiesByRedis/GetEntityByRedis 的键所对应的列）
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class RedisKeyAttribute : Attribute
    {
        /// <summary>
        /// The name is stored as given; nothing here checks that it is a real column.
        /// </summary>
        public RedisKeyAttribute(string field)
        {
            Field = field;
        }

        /// <summary>
        /// 键所对应的列
        /// </summary>
        public string Field { get; }
    }
}
