/*
 * Builds predicate expressions by joining two lambdas into one with AndAlso or OrElse, starting
 * from an always-true seed. The right lambda's parameter is rewritten to the left lambda's
 * parameter, so the result declares a single parameter that a query provider can translate.
 */
using System.Linq.Expressions;

namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 查询条件的组合
    /// </summary>
    public static class ExpressionExtensions
    {
        /// <summary>
        /// 恒真的条件，用作拼接的起点
        /// </summary>
        public static Expression<Func<T, bool>> True<T>() => t => true;

        public static Expression<Func<T, bool>> And<T>(this Expression<Func<T, bool>> left, Expression<Func<T, bool>> right)
            => Combine(left, right, Expression.AndAlso);

        public static Expression<Func<T, bool>> Or<T>(this Expression<Func<T, bool>> left, Expression<Func<T, bool>> right)
            => Combine(left, right, Expression.OrElse);

        private static Expression<Func<T, bool>> Combine<T>(Expression<Func<T, bool>> left, Expression<Func<T, bool>> right, Func<Expression, Expression, BinaryExpression> merge)
        {
            // If either side is null the other is returned unchanged, so a chain can start from
            // null.
            if (left == null) return right;
            if (right == null) return left;
            // Without this swap, the merged body would refer to a parameter that the new lambda
            // does not declare.
            var body = new ParameterReplacer(right.Parameters[0], left.Parameters[0]).Visit(right.Body);
            // For example, True().And(x => x.A) becomes t => true && t.A, reusing the left
            // lambda's parameter t.
            return Expression.Lambda<Func<T, bool>>(merge(left.Body, body), left.Parameters);
        }

        private class ParameterReplacer : ExpressionVisitor
        {
            private readonly ParameterExpression from;
            private readonly ParameterExpression to;

            public ParameterReplacer(ParameterExpression from, ParameterExpression to)
            {
                this.from = from;
                this.to = to;
            }

            /// <summary>
            /// The comparison is by reference, so only the right lambda's own parameter is
            /// replaced.
            /// </summary>
            protected override Expression VisitParameter(ParameterExpression node) => node == from ? to : base.VisitParameter(node);
        }
    }
}

