using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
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

        /// <summary>
        /// 未删除的行
        /// </summary>
        public IEnumerable<T> GetEntities<T>(Expression<Func<T, bool>> expression) where T : MesEntityBase, new()
            => CommonService.Filter(Set<T>(), expression, null, false).ToList();

        public T GetEntity<T>(Expression<Func<T, bool>> expression) where T : MesEntityBase, new()
            => CommonService.Filter(Set<T>(), expression, null, false).FirstOrDefault();

        /// <summary>
        /// 第一行；selectField 为要读的字段（整行读出）
        /// </summary>
        public T GetEntity<T>(Expression<Func<T, bool>> expression, string[] selectField) where T : MesEntityBase, new()
            => GetEntity(expression);

        /// <summary>
        /// 排序后的树，datas 为树中的全部行
        /// </summary>
        public IEnumerable<TreeNode<T>> GetTreeOrderEntities<T>(Expression<Func<T, bool>> expression, BaseFilter filter, string[] include, out List<T> datas) where T : TreeEntityBase<T>, new()
        {
            datas = CommonService.Filter(Set<T>(), expression, filter, true, include).ToList();
            return CommonService.ToTree(datas);
        }

        public void AddEntity<T>(T entity) where T : MesEntityBase, new()
            => Add(entity);

        public void UpdateEntity<T>(T entity) where T : MesEntityBase, new()
            => Update(entity);

        /// <summary>
        /// 撤销未提交的变更（及进行中的事务）
        /// </summary>
        public void RollbackTransaction()
        {
            Database.CurrentTransaction?.Rollback();
            ChangeTracker.Clear();
        }
    }
}
