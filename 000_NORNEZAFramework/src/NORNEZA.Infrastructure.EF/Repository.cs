using Microsoft.EntityFrameworkCore;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.Infrastructure.EF
{
    /// <summary>
    /// 仓储：请求的工作单元上的实体读写
    /// </summary>
    public class Repository : IRepository
    {
        private readonly EfDbContext context;

        public Repository(IUnitOfWork unitOfWork)
        {
            // The unit of work must be the EfDbContext itself; any other implementation fails this
            // cast.
            context = (EfDbContext)unitOfWork;
        }

        public IQueryable<T> Query<T>() where T : MesEntityBase => context.Set<T>();

        /// <summary>
        /// 新增这一行：只取它的字段，不连同导航上的对象
        /// </summary>
        public void Add<T>(T entity) where T : MesEntityBase
        {
            // A fresh instance of the runtime type gets only the scalar values, so navigation
            // objects on the argument are not tracked or inserted with it.
            var row = (T)Activator.CreateInstance(entity.GetType());
            context.Entry(row).CurrentValues.SetValues(entity);
            context.Entry(row).State = Microsoft.EntityFrameworkCore.EntityState.Added;
        }

        /// <summary>
        /// 按主键取，已删除的行也取（保存时据此更新而非新增）
        /// </summary>
        public T Find<T>(Guid id) where T : MesEntityBase => context.Set<T>().Find(id) ?? context.Set<T>().IgnoreQueryFilters().FirstOrDefault(t => t.ID == id);

        public void Update<T>(T entity, T values) where T : MesEntityBase => context.Entry(entity).CurrentValues.SetValues(values);

        public void Remove<T>(T entity) where T : MesEntityBase => context.Set<T>().Remove(entity);

        public int Commit() => context.SaveChanges();

        public Microsoft.EntityFrameworkCore.Storage.IDbContextTransaction BeginTransaction() => context.Database.BeginTransaction();
    }
}
