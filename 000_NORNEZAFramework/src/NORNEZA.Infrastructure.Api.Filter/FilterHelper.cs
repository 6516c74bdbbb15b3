using System.Linq.Expressions;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.Infrastructure.Api.Filter
{
    /// <summary>
    /// 过滤组转条件表达式
    /// </summary>
    public static class FilterHelper
    {
        /// <summary>
        /// 过滤组的条件；无规则时为 null
        /// </summary>
        public static Expression<Func<T, bool>> GetExpression<T>(FilterGroup group) => QueryExpressions.Group<T>(group);
    }
}
