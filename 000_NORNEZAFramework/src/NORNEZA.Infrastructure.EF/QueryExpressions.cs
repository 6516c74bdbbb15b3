/*
 * Builds LINQ expression trees from client query settings: property paths, a keyword match, nested
 * filter groups and Sort/Orders ordering. CommonService.Filter applies Group and Order. Member is
 * shared by rules and ordering, so both accept dotted navigation paths.
 */
using System.Linq.Expressions;
using System.Reflection;
using Newtonsoft.Json.Linq;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.Infrastructure.EF
{
    /// <summary>
    /// 查询条件转表达式：关键字、过滤组、排序
    /// </summary>
    public static class QueryExpressions
    {
        /// <summary>
        /// Only these properties take part in the keyword match, and only when they are strings.
        /// </summary>
        private static readonly string[] KeywordFields = { "CODE", "NAME" };

        /// <summary>
        /// 字段路径（如 Nav_Parent.NAME）的成员表达式
        /// </summary>
        public static Expression Member(Expression parameter, string path)
        {
            // Walks the path one property at a time, ignoring case: "nav_parent.id" reaches
            // Nav_Parent and then ID. An unknown segment throws ArgumentException naming the whole
            // path.
            Expression body = parameter;
            foreach (var name in path.Split('.'))
            {
                var property = body.Type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase)
                    ?? throw new ArgumentException("字段不存在：" + path);
                body = Expression.Property(body, property);
            }
            return body;
        }

        /// <summary>
        /// 关键字：编号或名称包含关键字；实体无这两列时不过滤
        /// </summary>
        public static Expression<Func<T, bool>> Keyword<T>(string keyword)
        {
            var parameter = Expression.Parameter(typeof(T), "t");
            Expression body = null;
            foreach (var field in KeywordFields)
            {
                var property = typeof(T).GetProperty(field);
                if (property == null || property.PropertyType != typeof(string))
                    continue;
                var member = Expression.Property(parameter, property);
                // The null check stops rows with a null value from matching; matches on the two
                // columns are joined with OR.
                var match = Expression.AndAlso(Expression.NotEqual(member, Expression.Constant(null, typeof(string))),
                    Expression.Call(member, nameof(string.Contains), null, Expression.Constant(keyword)));
                body = body == null ? match : Expression.OrElse(body, match);
            }
            return body == null ? null : Expression.Lambda<Func<T, bool>>(body, parameter);
        }

        /// <summary>
        /// 过滤组；无规则时为 null
        /// </summary>
        public static Expression<Func<T, bool>> Group<T>(FilterGroup group)
        {
            var parameter = Expression.Parameter(typeof(T), "t");
            var body = Group(parameter, group);
            return body == null ? null : Expression.Lambda<Func<T, bool>>(body, parameter);
        }

        private static Expression Group(ParameterExpression parameter, FilterGroup group)
        {
            if (group == null)
                return null;
            // Rules with an empty Field are ignored, sub-groups are built recursively, and parts
            // that come back null are dropped.
            var parts = (group.Rules ?? new List<FilterRule>()).Where(r => !string.IsNullOrEmpty(r.Field)).Select(r => Rule(parameter, r))
                .Concat((group.Groups ?? new List<FilterGroup>()).Select(g => Group(parameter, g)))
                .Where(e => e != null).ToList();
            // A group with nothing usable yields null, so an empty nested group leaves its parent
            // unchanged.
            if (!parts.Any())
                return null;
            // All parts of one group share IsAnd: rules a and b with a sub-group g and IsAnd false
            // give a OR b OR g.
            return parts.Aggregate((a, b) => group.IsAnd ? Expression.AndAlso(a, b) : Expression.OrElse(a, b));
        }

        private static Expression Rule(ParameterExpression parameter, FilterRule rule)
        {
            var member = Member(parameter, rule.Field);
            // A value deserialized from JSON is unwrapped to its plain .NET value first.
            var value = rule.Value is JValue jValue ? jValue.Value : rule.Value;
            if (member.Type == typeof(string))
            {
                var text = Expression.Constant(value?.ToString(), typeof(string));
                var notNull = Expression.NotEqual(member, Expression.Constant(null, typeof(string)));
                switch (rule.Operate)
                {
                    case FilterOperate.Like:
                        return Expression.AndAlso(notNull, Expression.Call(member, nameof(string.Contains), null, text));
                    case FilterOperate.StartWith:
                        return Expression.AndAlso(notNull, Expression.Call(member, nameof(string.StartsWith), null, text));
                    case FilterOperate.EndWith:
                        return Expression.AndAlso(notNull, Expression.Call(member, nameof(string.EndsWith), null, text));
                    case FilterOperate.Equal:
                    case FilterOperate.NotEqual:
                        return Compare(rule.Operate, member, text);
                    default:
                        // Ordering operators go through string.Compare against 0: Greater with "B"
                        // keeps rows where Compare(field, "B") > 0.
                        var compare = Expression.Call(typeof(string).GetMethod(nameof(string.Compare), new[] { typeof(string), typeof(string) }), member, text);
                        return Compare(rule.Operate, compare, Expression.Constant(0));
                }
            }
            // Other types compare against a constant converted to the property's type; Like,
            // StartWith or EndWith on such a property reaches the default case of Compare and
            // throws.
            return Compare(rule.Operate, member, Expression.Constant(ConvertValue(value, member.Type), member.Type));
        }

        private static Expression Compare(FilterOperate operate, Expression left, Expression right)
        {
            switch (operate)
            {
                case FilterOperate.NotEqual: return Expression.NotEqual(left, right);
                case FilterOperate.Less: return Expression.LessThan(left, right);
                case FilterOperate.LessOrEqual: return Expression.LessThanOrEqual(left, right);
                case FilterOperate.Greater: return Expression.GreaterThan(left, right);
                case FilterOperate.GreaterOrEqual: return Expression.GreaterThanOrEqual(left, right);
                case FilterOperate.Equal: return Expression.Equal(left, right);
                default: throw new ArgumentException("比较方式不适用于该字段：" + operate);
            }
        }

        /// <summary>
        /// 值转为字段的类型
        /// </summary>
        public static object ConvertValue(object value, Type type)
        {
            var target = Nullable.GetUnderlyingType(type) ?? type;
            // Null, or an empty string for a target that is not a string, becomes null.
            if (value == null || (value is string empty && empty.Length == 0 && target != typeof(string)))
                return null;
            if (target.IsInstanceOfType(value))
                return value;
            var text = value.ToString();
            if (target == typeof(Guid))
                return Guid.Parse(text);
            // Enum names or numeric text are accepted, and names are matched case-sensitively.
            if (target.IsEnum)
                return Enum.Parse(target, text);
            if (target == typeof(DateTime))
                return DateTime.Parse(text);
            // Numbers in text form become bool by a non-zero test, so "0" is false and "2" is
            // true; "true" and "false" go on to Convert.ChangeType.
            if (target == typeof(bool) && int.TryParse(text, out var flag))
                return flag != 0;
            // Anything else goes through Convert.ChangeType, which throws when the value cannot be
            // converted.
            return Convert.ChangeType(value, target);
        }

        /// <summary>
        /// 按 Sort/Order 及 Orders 排序
        /// </summary>
        public static IQueryable<T> Order<T>(IQueryable<T> query, BaseFilter filter)
        {
            var orders = new List<DataOrder>();
            if (!string.IsNullOrEmpty(filter.Sort))
                orders.Add(new DataOrder { Field = filter.Sort, Order = filter.Order });
            // Sort and Order come first, followed by the Orders entries that name a field; with
            // none, the query comes back unchanged.
            orders.AddRange((filter.Orders ?? new List<DataOrder>()).Where(o => !string.IsNullOrEmpty(o.Field)));
            var first = true;
            foreach (var order in orders)
            {
                var parameter = Expression.Parameter(typeof(T), "t");
                var member = Member(parameter, order.Field);
                // The first key uses OrderBy and later keys ThenBy, adding Descending for DESC:
                // Sort CODE with DESC and an ascending Orders entry NAME give
                // OrderByDescending(CODE).ThenBy(NAME).
                var method = (first ? "OrderBy" : "ThenBy") + (order.Order == DbOrder.DESC ? "Descending" : string.Empty);
                // The Queryable method is called by name with the property's type as the key type,
                // so keys of any type need no per-type code.
                query = query.Provider.CreateQuery<T>(Expression.Call(typeof(Queryable), method, new[] { typeof(T), member.Type },
                    query.Expression, Expression.Quote(Expression.Lambda(member, parameter))));
                first = false;
            }
            return query;
        }
    }
}
