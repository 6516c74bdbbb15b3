using Microsoft.EntityFrameworkCore;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.Migrations
{
    /// <summary>
    /// 迁移上下文：对给定连接的租户库执行迁移
    /// </summary>
    public class MigrationContext : EfDbContext
    {
        /// <summary>
        /// default 连接串的库
        /// </summary>
        public MigrationContext() : this(ConfigurationManager.ConnectionStrings["default"])
        {
        }

        public MigrationContext(string conn) : base(new DbContextOptionsBuilder<MigrationContext>().UseSqlite(conn).Options)
        {
        }
    }
}
