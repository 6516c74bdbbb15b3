using System.ComponentModel.DataAnnotations.Schema;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.RegularExpressions;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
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

        /// <summary>
        /// The factory must be set before the context is first used, because configuring runs only
        /// once per instance.
        /// </summary>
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
            // Materialized once because it is walked three times and searched with Contains.
            var entityTypes = EntityTypes.ToList();
            foreach (var type in entityTypes)
            {
                // The table name is exactly the class name.
                modelBuilder.Entity(type).ToTable(type.Name);
                // 已删除（IS_DELETED）的行不被任何查询读出，导航中的也不
                var row = Expression.Parameter(type, "t");
                // Built as an untyped lambda because the entity type is only known at run time.
                modelBuilder.Entity(type).HasQueryFilter(Expression.Lambda(Expression.Not(Expression.Property(row, nameof(MesEntityBase.IS_DELETED))), row));
                // Guid 存为小写文本（如 SQL Server 比较 uniqueidentifier 的文本时不分大小写：ID.ToString() == "…" 与请求中的小写主键相等）
                foreach (var property in type.GetProperties().Where(p => (p.PropertyType == typeof(Guid) || p.PropertyType == typeof(Guid?)) && p.CanWrite && p.GetCustomAttribute<NotMappedAttribute>() == null))
                    modelBuilder.Entity(type).Property(property.Name).HasConversion(new GuidToStringConverter());
            }
            // 集合导航 Nav_Xs（ICollection<TD> / List<TD>）绑定到明细 TD 指向本实体的外键：
            // 本实体名去掉 T_XX_ 前缀加 _ID（T_PF_APPROVE → APPROVE_ID），或 TD 中指向本实体的 Nav_Y 的外键
            var inverses = new HashSet<(Type, string)>();
            foreach (var type in entityTypes)
            {
                foreach (var nav in type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .Where(p => p.Name.StartsWith("Nav_") && p.PropertyType.IsGenericType && p.GetCustomAttribute<InversePropertyAttribute>() == null && p.GetCustomAttribute<NotMappedAttribute>() == null))
                {
                    // Only the first generic argument is read, so the element type must come
                    // first.
                    var detail = nav.PropertyType.GetGenericArguments()[0];
                    // Collections of non-entity types are left to EF's own conventions.
                    if (!entityTypes.Contains(detail))
                        continue;
                    // Reverse candidates: Nav_ properties of the detail that point to this type
                    // and have a Guid key.
                    var references = detail.GetProperties().Where(r => r.Name.StartsWith("Nav_") && r.PropertyType == type)
                        .Select(r => (Nav: r, Key: ForeignKey(detail, r))).Where(r => r.Key != null).ToList();
                    // Names with two or more underscores drop the first two parts; e.g.
                    // T_PF_APPROVE gives APPROVE. Other names are used whole.
                    var name = type.Name.Split('_').Length > 2 ? string.Join("_", type.Name.Split('_').Skip(2)) : type.Name;
                    // 集合上的 [ForeignKey] 指明明细的外键
                    var key = detail.GetProperty(nav.GetCustomAttribute<ForeignKeyAttribute>()?.Name ?? name + "_ID");
                    // The guessed key must exist and be a Guid; otherwise the first reverse
                    // candidate's key is used.
                    if (key == null || !(key.PropertyType == typeof(Guid) || key.PropertyType == typeof(Guid?)))
                        key = references.FirstOrDefault().Key;
                    // 或集合上 [ForeignKey] 指明的明细外键
                    var declared = nav.GetCustomAttribute<ForeignKeyAttribute>()?.Name;
                    if (key == null && declared != null)
                        key = detail.GetProperty(declared);
                    // 或明细中以本实体名的开头、结尾部分为名的外键（T_HM_RISK_RECORD → RECORD_ID），取最长者
                    if (key == null)
                        key = detail.GetProperties().Where(p => p.Name.EndsWith("_ID") && (p.PropertyType == typeof(Guid) || p.PropertyType == typeof(Guid?)))
                            .Where(p => name.StartsWith(p.Name.Substring(0, p.Name.Length - 3) + "_") || name.EndsWith("_" + p.Name.Substring(0, p.Name.Length - 3)))
                            .OrderByDescending(p => p.Name.Length).FirstOrDefault();
                    // When no key is found, the collection is ignored rather than left for EF to
                    // guess.
                    if (key == null)
                    {
                        modelBuilder.Entity(type).Ignore(nav.Name);
                        continue;
                    }
                    // 反向导航只配给同一外键的第一个集合（如 Nav_DepartmentUser 与 Nav_UserDeparts 同为部门的人员）
                    var inverse = references.FirstOrDefault(r => r.Key.Name == key.Name && !inverses.Contains((detail, r.Nav.Name))).Nav;
                    // Recorded so that the reference pass below skips this navigation.
                    if (inverse != null)
                        inverses.Add((detail, inverse.Name));
                    // Deleting the parent does not delete details; EF sets the key to null only on
                    // tracked details.
                    modelBuilder.Entity(type).HasMany(detail, nav.Name).WithOne(inverse?.Name).HasForeignKey(key.Name).OnDelete(DeleteBehavior.ClientSetNull);
                }
            }
            // Nav_X 导航绑定到同一实体的 X_ID 外键（X 为 Nav_ 后的名称，按原样或分词大写：Nav_ApproveUser → APPROVE_USER_ID）
            foreach (var type in entityTypes)
            {
                // This pass must run after the collection pass, so that navigations already used
                // as reverse sides are skipped.
                foreach (var nav in type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .Where(p => p.Name.StartsWith("Nav_") && entityTypes.Contains(p.PropertyType) && !inverses.Contains((type, p.Name)) && p.GetCustomAttribute<NotMappedAttribute>() == null))
                {
                    var key = ForeignKey(type, nav);
                    if (key == null)
                        continue;
                    // 对方以 [InverseProperty] 指向本导航的集合为其反向导航；指向本导航的引用为一对一的另一端（T_FM_PERSON.Nav_User：PERSON_ID 指向该人员的用户）
                    var inverse = nav.PropertyType.GetProperties().FirstOrDefault(p => p.GetCustomAttribute<InversePropertyAttribute>()?.Property == nav.Name
                        && (p.PropertyType == type || p.PropertyType.IsGenericType && p.PropertyType.GetGenericArguments()[0] == type));
                    // A reference pointing back makes this one-to-one; a collection or no inverse
                    // makes it many-to-one.
                    if (inverse?.PropertyType == type)
                    {
                        modelBuilder.Entity(type).HasOne(nav.PropertyType, nav.Name).WithOne(inverse.Name).HasForeignKey(type, key.Name).OnDelete(DeleteBehavior.ClientSetNull);
                        // Replaces the unique index EF would create for a one-to-one key, so the
                        // column may hold duplicates.
                        modelBuilder.Entity(type).HasIndex(key.Name).IsUnique(false);
                    }
                    else
                        modelBuilder.Entity(type).HasOne(nav.PropertyType, nav.Name).WithMany(inverse?.Name).HasForeignKey(key.Name).OnDelete(DeleteBehavior.ClientSetNull);
                }
            }
        }

        /// <summary>
        /// 导航 Nav_X 的外键属性 X_ID（Guid / Guid?）；无则为 null
        /// </summary>
        private static PropertyInfo ForeignKey(Type type, PropertyInfo nav)
        {
            // An explicit [ForeignKey] is used only when it names a Guid property; otherwise the
            // name is derived.
            var named = nav.GetCustomAttribute<ForeignKeyAttribute>()?.Name;
            if (named != null && type.GetProperty(named) is PropertyInfo declared && (declared.PropertyType == typeof(Guid) || declared.PropertyType == typeof(Guid?)))
                return declared;
            var name = nav.Name.Substring(4);
            // Inserts an underscore before each capital that follows a lowercase letter or digit;
            // e.g. ApproveUser gives APPROVE_USER.
            var snake = Regex.Replace(name, "(?<=[a-z0-9])(?=[A-Z])", "_").ToUpperInvariant();
            // The plain upper-case form is tried first (Nav_User gives USER_ID), then the split
            // form.
            var key = type.GetProperty(name.ToUpperInvariant() + "_ID") ?? type.GetProperty(snake + "_ID");
            // A key of any other type counts as no key.
            return key != null && (key.PropertyType == typeof(Guid) || key.PropertyType == typeof(Guid?)) ? key : null;
        }
    }
}
