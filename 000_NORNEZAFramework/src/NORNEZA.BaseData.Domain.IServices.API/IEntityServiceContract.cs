/*
 * Query, add, remove and modify contract for MesEntityBase-derived entities, inherited by the
 * menu, tenant-version and version-menu service contracts.
 */
using System.Linq.Expressions;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.IServices.API
{
    /// <summary>
    /// 实体的查询、新增、修改、删除（立即提交）
    /// </summary>
    public interface IEntityServiceContract
    {
        /// <summary>
        /// The filter is an expression tree rather than a delegate, so an implementation can
        /// translate it instead of running it in memory.
        /// </summary>
        IEnumerable<T> GetEntities<T>(Expression<Func<T, bool>> expression) where T : MesEntityBase, new();

        void AddEntities<T>(IEnumerable<T> entities) where T : MesEntityBase, new();

        /// <summary>
        /// 置删除标记并保存
        /// </summary>
        void RemoveEntities<T>(IEnumerable<T> entities) where T : MesEntityBase, new();

        /// <summary>
        /// 只保存 fields 以外的字段
        /// </summary>
        void ModifyEntity<T>(T entity, List<string> ignoreFields) where T : MesEntityBase, new();
    }
}
