/*
 * A readonly struct holding only a reference to its KeywordFilter. Building one copies no filter
 * values.
 */
namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 查询条件自身的谓词：关键字（编号或名称包含关键字）；GetEntities 按实体类型生成表达式
    /// </summary>
    public readonly struct KeywordPredicate
    {
        public KeywordPredicate(KeywordFilter filter)
        {
            Filter = filter;
        }

        /// <summary>
        /// 所属查询条件
        /// </summary>
        public KeywordFilter Filter { get; }
    }
}
