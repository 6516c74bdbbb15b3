using System.ComponentModel.DataAnnotations.Schema;
using System.Text.RegularExpressions;
using System.Reflection;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using NORNEZA.Infrastructure.Core;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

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
            // Nav_X 导航绑定到同一实体的 X_ID 外键
            foreach (var type in entityTypes)
            {
                foreach (var nav in type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .Where(p => p.Name.StartsWith("Nav_") && entityTypes.Contains(p.PropertyType)))
                {
                    var name = nav.Name.Substring(4);
                    var key = GuidKey(type, name.ToUpperInvariant() + "_ID") ?? GuidKey(type, Regex.Replace(name, "(?<=[a-z0-9])(?=[A-Z])", "_").ToUpperInvariant() + "_ID");
                    // 已由对方的明细集合以同一外键绑定为反向导航的，保留该绑定
                    var bound = modelBuilder.Entity(type).Metadata.FindNavigation(nav.Name);
                    if (key != null && bound?.Inverse != null && bound.ForeignKey.Properties.Any(p => p.Name == key.Name))
                        continue;
                    if (key != null)
                    {
                        // 对方以 [InverseProperty] 指向本导航的集合为其反向导航
                        var inverse = nav.PropertyType.GetProperties().FirstOrDefault(p => p.GetCustomAttribute<InversePropertyAttribute>()?.Property == nav.Name);
                        modelBuilder.Entity(type).HasOne(nav.PropertyType, nav.Name).WithMany(inverse?.Name).HasForeignKey(key.Name).OnDelete(DeleteBehavior.ClientSetNull);
                    }
                }
                // Nav_X 明细集合（List<子表>）绑定到子表中指向本表的 主表名_ID（主表名去掉 T_XX_ 前缀，或其开头、结尾部分）
                foreach (var nav in type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .Where(p => p.Name.StartsWith("Nav_") && p.GetCustomAttribute<InversePropertyAttribute>() == null && p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(List<>) && entityTypes.Contains(p.PropertyType.GetGenericArguments()[0])))
                {
                    var child = nav.PropertyType.GetGenericArguments()[0];
                    var parentName = type.Name.Length > 5 ? type.Name.Substring(5) : type.Name;
                    var key = child.GetProperties().Where(p => p.Name.EndsWith("_ID") && (p.PropertyType == typeof(Guid) || p.PropertyType == typeof(Guid?)))
                        .Where(p => parentName == p.Name.Substring(0, p.Name.Length - 3) || parentName.StartsWith(p.Name.Substring(0, p.Name.Length - 3) + "_") || parentName.EndsWith("_" + p.Name.Substring(0, p.Name.Length - 3)))
                        .OrderByDescending(p => p.Name.Length).FirstOrDefault();
                    // 子表指向本表、外键同为该键的导航（Nav_X → X_ID）为其反向导航
                    var inverse = key == null ? null : child.GetProperties().FirstOrDefault(p => p.PropertyType == type && p.Name.StartsWith("Nav_") && ForeignKey(child, p)?.Name == key.Name);
                    if (key != null)
                        modelBuilder.Entity(type).HasMany(child, nav.Name).WithOne(inverse?.Name).HasForeignKey(key.Name).OnDelete(DeleteBehavior.ClientSetNull);
                }
            }
            // 明细集合 Nav_Xs（List<明细>）绑定到明细的 <主表名去掉 T_XX_ 前缀>_ID 外键，如 T_FM_HOLIDAY → HOLIDAY_ID
            foreach (var type in entityTypes)
            {
                foreach (var nav in type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .Where(p => p.Name.StartsWith("Nav_") && p.PropertyType.IsGenericType && p.PropertyType.GetGenericArguments().Length == 1
                        && entityTypes.Contains(p.PropertyType.GetGenericArguments()[0])
                        && typeof(IEnumerable<>).MakeGenericType(p.PropertyType.GetGenericArguments()[0]).IsAssignableFrom(p.PropertyType)))
                {
                    var detail = nav.PropertyType.GetGenericArguments()[0];
                    var parts = type.Name.Split('_');
                    if (detail == type || parts.Length < 3)
                        continue;
                    var key = detail.GetProperty(string.Join("_", parts.Skip(2)) + "_ID");
                    if (key == null || (key.PropertyType != typeof(Guid) && key.PropertyType != typeof(Guid?)))
                        continue;
                    var inverseName = detail.GetProperties().FirstOrDefault(p => p.PropertyType == type
                        && string.Equals(p.Name, "Nav_" + key.Name.Substring(0, key.Name.Length - 3), StringComparison.OrdinalIgnoreCase))?.Name;
                    modelBuilder.Entity(type).HasMany(detail, nav.Name).WithOne(inverseName).HasForeignKey(key.Name).OnDelete(DeleteBehavior.ClientSetNull);
                }
            }
        }

        private static PropertyInfo GuidKey(Type type, string name)
        {
            var key = type.GetProperty(name);
            return key != null && (key.PropertyType == typeof(Guid) || key.PropertyType == typeof(Guid?)) ? key : null;
        }


        /// <summary>
        /// 导航 Nav_X 的外键属性 X_ID（Guid / Guid?）；无则为 null
        /// </summary>
        private static PropertyInfo ForeignKey(Type type, PropertyInfo nav)
        {
            var name = nav.Name.Substring(4);
            var snake = Regex.Replace(name, "(?<=[a-z0-9])(?=[A-Z])", "_").ToUpperInvariant();
            var key = type.GetProperty(name.ToUpperInvariant() + "_ID") ?? type.GetProperty(snake + "_ID");
            return key != null && (key.PropertyType == typeof(Guid) || key.PropertyType == typeof(Guid?)) ? key : null;
        }
    }
}
