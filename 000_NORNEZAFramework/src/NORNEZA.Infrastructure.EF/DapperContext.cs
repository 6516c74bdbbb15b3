/*
 * Runs raw SQL through Dapper on the same connection as the injected EF context, with Guids read
 * and written as text.
 */
using System.Data;
using System.Threading.Tasks;
using Dapper;
using Microsoft.EntityFrameworkCore;

namespace NORNEZA.Infrastructure.EF
{
    /// <summary>
    /// Dapper 查询：请求的租户库的连接（原生 SQL 映射为实体）
    /// </summary>
    public class DapperContext
    {
        private readonly EfDbContext context;

        /// <summary>
        /// The handler is registered once, before the first instance is used, and it applies to
        /// every Dapper call in the process, not only to this class.
        /// </summary>
        static DapperContext()
        {
            // SQLite 库中 Guid 以文本保存
            SqlMapper.AddTypeHandler(new GuidTextHandler());
        }

        public DapperContext(EfDbContext context)
        {
            this.context = context;
        }

        /// <summary>
        /// 租户库的连接
        /// </summary>
        public DapperContext DapperConnection => this;

        /// <summary>
        /// 执行查询，各行映射为 T（列名对属性名）
        /// </summary>
        public Task<IEnumerable<T>> QueryAsync<T>(string sql, object param = null)
            => context.Database.GetDbConnection().QueryAsync<T>(sql, param);

        /// <summary>
        /// 文本形式的 Guid
        /// </summary>
        private class GuidTextHandler : SqlMapper.TypeHandler<Guid>
        {
            /// <summary>
            /// Takes a Guid as is, a byte array as the 16-byte binary form, and anything else as
            /// text; text that is not a Guid throws FormatException.
            /// </summary>
            public override Guid Parse(object value)
                => value is Guid guid ? guid : value is byte[] bytes ? new Guid(bytes) : Guid.Parse(value.ToString());

            /// <summary>
            /// Parameters are sent as text in .NET's default form, lowercase with hyphens.
            /// </summary>
            public override void SetValue(IDbDataParameter parameter, Guid value)
                => parameter.Value = value.ToString();
        }
    }
}
