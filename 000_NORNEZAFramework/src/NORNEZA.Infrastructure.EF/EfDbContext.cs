using System.Reflection;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.Infrastructure.EF
{
    /// <summary>
    /// 租户库的上下文：模型为程序中所有实体，表与列以实体类与属性命名
    /// </summary>
    public class EfDbContext : DbContext, IUnitOfWork
    {
        public EfDbContext(DbContextOptions<EfDbContext> options) : base(options)
        {
        }

        protected EfDbContext(DbContextOptions options) : base(options)
        {
        }

        /// <summary>
        /// SQL 日志（isSqlLog 为 true 时注入）
        /// </summary>
        public ILoggerFactory LoggerFactory { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            if (LoggerFactory != null)
                optionsBuilder.UseLoggerFactory(LoggerFactory);
        }

        /// <summary>
        /// 程序中的实体类型：MesEntityBase 的非抽象子类
        /// </summary>
        public static IEnumerable<Type> EntityTypes => typeof(MesEntityBase).Assembly.GetTypes()
            .Where(t => t.IsClass && !t.IsAbstract && !t.IsGenericTypeDefinition && typeof(MesEntityBase).IsAssignableFrom(t));

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            var entityTypes = EntityTypes.ToList();
            foreach (var type in entityTypes)
                modelBuilder.Entity(type).ToTable(type.Name);
            // 主键与外键的 Guid 以文本存放；比较不分大小写（如 t.ID.ToString() == id），同 SQL Server 的默认排序规则
            foreach (var type in entityTypes)
                foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.PropertyType == typeof(Guid) || p.PropertyType == typeof(Guid?)))
                    if (property.GetCustomAttribute<System.ComponentModel.DataAnnotations.Schema.NotMappedAttribute>() == null)
                        modelBuilder.Entity(type).Property(property.Name).UseCollation("NOCASE");
            // Nav_X 导航绑定到同一实体的 X_ID 外键
            foreach (var type in entityTypes)
            {
                foreach (var nav in type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .Where(p => p.Name.StartsWith("Nav_") && entityTypes.Contains(p.PropertyType)))
                {
                    var key = type.GetProperty(nav.Name.Substring(4).ToUpperInvariant() + "_ID");
                    if (key != null && (key.PropertyType == typeof(Guid) || key.PropertyType == typeof(Guid?)))
                        modelBuilder.Entity(type).HasOne(nav.PropertyType, nav.Name).WithMany().HasForeignKey(key.Name).OnDelete(DeleteBehavior.ClientSetNull);
                }
            }
        }
    }
}
