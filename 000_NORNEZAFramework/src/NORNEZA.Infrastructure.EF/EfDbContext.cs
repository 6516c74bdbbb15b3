using System.ComponentModel.DataAnnotations.Schema;
using System.Text.RegularExpressions;
using System.Reflection;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Query;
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
            // 查询中 Guid 的 ToString() 与 .NET 一样得小写文本（ID.ToString() == "…" 与请求中的小写主键相等）
            optionsBuilder.ReplaceService<IMethodCallTranslatorProvider, GuidToStringTranslatorProvider>();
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
            // 明细集合 Nav_Xs（List<明细>）绑定到明细中指向本表的外键：<本表名去掉 T_XX_ 前缀>_ID（如 T_PF_APPROVE → APPROVE_ID），
            // 或本表名以其开头的 X_ID（取最长），或明细中指向本表的 Nav_Y 的外键；明细中外键相同的 Nav_Y 为反向导航
            var inverses = new HashSet<(Type, string)>();
            foreach (var type in entityTypes)
            {
                foreach (var nav in type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .Where(p => p.Name.StartsWith("Nav_") && p.GetCustomAttribute<InversePropertyAttribute>() == null && p.PropertyType.IsGenericType
                        && p.PropertyType.GetGenericArguments().Length == 1 && entityTypes.Contains(p.PropertyType.GetGenericArguments()[0])
                        && typeof(IEnumerable<>).MakeGenericType(p.PropertyType.GetGenericArguments()[0]).IsAssignableFrom(p.PropertyType)))
                {
                    var detail = nav.PropertyType.GetGenericArguments()[0];
                    var parts = type.Name.Split('_');
                    var parentName = parts.Length > 2 ? string.Join("_", parts.Skip(2)) : type.Name;
                    var references = detail.GetProperties().Where(r => r.Name.StartsWith("Nav_") && r.PropertyType == type)
                        .Select(r => (Nav: r, Key: ForeignKey(detail, r))).Where(r => r.Key != null).ToList();
                    var key = GuidKey(detail, parentName + "_ID")
                        ?? detail.GetProperties().Where(p => p.Name.EndsWith("_ID") && (p.PropertyType == typeof(Guid) || p.PropertyType == typeof(Guid?))
                            && parentName.StartsWith(p.Name.Substring(0, p.Name.Length - 3) + "_")).OrderByDescending(p => p.Name.Length).FirstOrDefault()
                        ?? references.Select(r => r.Key).FirstOrDefault();
                    if (detail == type || key == null)
                    {
                        modelBuilder.Entity(type).Ignore(nav.Name);
                        continue;
                    }
                    var inverse = references.FirstOrDefault(r => r.Key.Name == key.Name).Nav;
                    if (inverse != null)
                        inverses.Add((detail, inverse.Name));
                    modelBuilder.Entity(type).HasMany(detail, nav.Name).WithOne(inverse?.Name).HasForeignKey(key.Name).OnDelete(DeleteBehavior.ClientSetNull);
                }
            }
            // Nav_X 导航绑定到同一实体的 X_ID 外键（X 为 Nav_ 后的名称，按原样或分词大写：Nav_ApproveUser → APPROVE_USER_ID）；
            // 对方以 [InverseProperty] 指向本导航的集合为其反向导航
            foreach (var type in entityTypes)
            {
                foreach (var nav in type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .Where(p => p.Name.StartsWith("Nav_") && entityTypes.Contains(p.PropertyType) && !inverses.Contains((type, p.Name))))
                {
                    var key = ForeignKey(type, nav);
                    if (key == null)
                        continue;
                    var inverse = nav.PropertyType.GetProperties().FirstOrDefault(p => p.GetCustomAttribute<InversePropertyAttribute>()?.Property == nav.Name
                        && typeof(IEnumerable<>).MakeGenericType(type).IsAssignableFrom(p.PropertyType));
                    modelBuilder.Entity(type).HasOne(nav.PropertyType, nav.Name).WithMany(inverse?.Name).HasForeignKey(key.Name).OnDelete(DeleteBehavior.ClientSetNull);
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
