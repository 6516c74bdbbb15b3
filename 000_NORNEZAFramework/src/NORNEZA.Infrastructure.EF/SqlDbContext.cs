/*
 * Wraps an EF context to expose entity sets as LINQ queries and to run raw SQL into a DataSet.
 * ExecuteDataset borrows the context's own connection and closes it afterwards only if it opened
 * it, so a connection the caller already opened stays open. On SQLite it registers getdate and
 * year before each command, so SQL written with those SQL Server functions also runs there.
 */
using System.Data;
using System.Data.Common;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;

namespace NORNEZA.Infrastructure.EF
{
    /// <summary>
    /// 直接查询：请求的租户库上的 Queryable 与原生 SQL（SQLite 上补上 SQL 所调用的 year、getdate）
    /// </summary>
    public class SqlDbContext
    {
        private readonly EfDbContext context;

        public SqlDbContext(EfDbContext context)
        {
            this.context = context;
        }

        /// <summary>
        /// 查询入口
        /// </summary>
        public SqlDbContext Db => this;

        /// <summary>
        /// 实体查询
        /// </summary>
        public IQueryable<T> Queryable<T>() where T : class => context.Set<T>();

        /// <summary>
        /// 执行 SQL，返回结果表
        /// </summary>
        public DataSet ExecuteDataset(CommandType commandType, string sql, params DbParameter[] parameters)
        {
            var connection = context.Database.GetDbConnection();
            // True only when this call opens the connection; the finally block uses it to decide
            // whether to close it.
            var opened = connection.State != ConnectionState.Open;
            if (opened)
                connection.Open();
            try
            {
                if (connection is SqliteConnection sqlite)
                    AddSqlServerFunctions(sqlite);
                using var command = connection.CreateCommand();
                command.CommandType = commandType;
                command.CommandText = sql;
                if (parameters != null)
                    command.Parameters.AddRange(parameters);
                var result = new DataSet();
                using var reader = command.ExecuteReader();
                // Each result set becomes one table, so two SELECTs give Tables[0] and Tables[1].
                // Load moves the reader to the next result and closes it after the last one, which
                // ends the loop.
                do
                {
                    var table = new DataTable();
                    table.Load(reader);
                    result.Tables.Add(table);
                }
                while (!reader.IsClosed);
                return result;
            }
            finally
            {
                if (opened)
                    connection.Close();
            }
        }

        /// <summary>
        /// SQL Server 的 year(日期)、getdate()
        /// </summary>
        private static void AddSqlServerFunctions(SqliteConnection connection)
        {
            connection.CreateFunction("getdate", () => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
            // A null argument yields null, while text that DateTime.Parse cannot read throws.
            connection.CreateFunction("year", (string value) => value == null ? (int?)null : DateTime.Parse(value).Year);
        }
    }
}
