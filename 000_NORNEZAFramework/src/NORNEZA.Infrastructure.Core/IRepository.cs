namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 仓储：当前租户库上的实体读写
    /// </summary>
    public interface IRepository
    {
        /// <summary>
        /// 实体查询
        /// </summary>
        IQueryable<T> Query<T>() where T : MesEntityBase;

        /// <summary>
        /// 新增，待提交
        /// </summary>
        void Add<T>(T entity) where T : MesEntityBase;

        /// <summary>
        /// 按主键取实体（含待提交的），并跟踪其变更
        /// </summary>
        T Find<T>(Guid id) where T : MesEntityBase;

        /// <summary>
        /// 以 values 的列值更新已跟踪的 entity，待提交
        /// </summary>
        void Update<T>(T entity, T values) where T : MesEntityBase;

        /// <summary>
        /// 物理删除，待提交
        /// </summary>
        void Remove<T>(T entity) where T : MesEntityBase;

        /// <summary>
        /// 提交
        /// </summary>
        int Commit();
        Microsoft.EntityFrameworkCore.Storage.IDbContextTransaction BeginTransaction();
    }
}
