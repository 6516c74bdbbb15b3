/*
 * Extends EF Core's SQLite method translation so that Guid.ToString() can be used inside queries,
 * translated as SQL lower() over the value.
 */
using System.Reflection;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Diagnostics;
using Microsoft.EntityFrameworkCore.Query;
using Microsoft.EntityFrameworkCore.Query.SqlExpressions;
using Microsoft.EntityFrameworkCore.Sqlite.Query.Internal;

namespace NORNEZA.Infrastructure.EF
{
    /// <summary>
    /// SQLite 的方法翻译，另加 Guid.ToString()：库中的 Guid 是大写文本，翻译为 lower(列)，与 .NET 的小写结果一致
    /// </summary>
    public class GuidToStringTranslatorProvider : SqliteMethodCallTranslatorProvider
    {
        public GuidToStringTranslatorProvider(RelationalMethodCallTranslatorProviderDependencies dependencies) : base(dependencies)
        {
            // Added on top of the base SQLite translators, which still handle every other method.
            AddTranslators(new IMethodCallTranslator[] { new GuidToStringTranslator(dependencies.SqlExpressionFactory) });
        }

        private class GuidToStringTranslator : IMethodCallTranslator
        {
            private readonly ISqlExpressionFactory factory;

            public GuidToStringTranslator(ISqlExpressionFactory factory)
            {
                this.factory = factory;
            }

            public SqlExpression Translate(SqlExpression instance, MethodInfo method, IReadOnlyList<SqlExpression> arguments, IDiagnosticsLogger<DbLoggerCategory.Query> logger)
            {
                // Returning null hands the call to the other translators; only an instance
                // ToString with no arguments on a Guid or Guid? is taken.
                if (instance == null || method.Name != nameof(ToString) || arguments.Count != 0 || (instance.Type != typeof(Guid) && instance.Type != typeof(Guid?)))
                    return null;
                // The result is nullable and null propagates from the argument, so a null Guid
                // yields NULL.
                return factory.Function("lower", new[] { instance }, true, new[] { true }, typeof(string));
            }
        }
    }
}
