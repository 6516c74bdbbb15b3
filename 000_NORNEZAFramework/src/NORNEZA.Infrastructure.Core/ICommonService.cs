/*
 * Generic contract for reading and staging MesEntityBase entities. Query, single, list, page, tree
 * and count reads take an optional predicate plus a BaseFilter. Add, update and delete methods are
 * named as not committing, and Commit is a separate call that returns an int. BeforeCommit
 * registers an action to run on the next commit.
 */
using System.Linq.Expressions;

namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 通用的查询与保存，所有控制器与服务共用
    /// </summary>
    public interface ICommonService
    {
        /// <summary>
        /// Query returns IQueryable, so callers can compose more operators before execution.
        /// GetEntities returns IEnumerable instead.
        /// </summary>
        IQueryable<T> Query<T>(Expression<Func<T, bool>> expression, BaseFilter filter, bool order, params string[] include) where T : MesEntityBase, new();
        T GetEntity<T>(Expression<Func<T, bool>> expression, BaseFilter filter, params string[] include) where T : MesEntityBase, new();
        IEnumerable<T> GetEntities<T>(Expression<Func<T, bool>> expression, BaseFilter filter, bool order, params string[] include) where T : MesEntityBase, new();
        PagedActionResult<T> GetPageEntities<T>(Expression<Func<T, bool>> expression, BasePageFilter filter, bool order) where T : MesEntityBase, new();
        /// <summary>
        /// Tree reads require T to derive from TreeEntityBase&lt;T&gt;. The results come back as
        /// TreeNode wrappers.
        /// </summary>
        IEnumerable<TreeNode<T>> GetTreeEntities<T>(Expression<Func<T, bool>> expression, BaseFilter filter, bool rootSelectable) where T : TreeEntityBase<T>, new();
        int GetCount<T>(Expression<Func<T, bool>> expression, BaseFilter filter) where T : MesEntityBase, new();
        /// <summary>
        /// OrmSession sends batch saves here or to UpdateEntityNoCommit according to SaveType.
        /// </summary>
        void AddEntityNoCommit<T>(T entity) where T : MesEntityBase, new();
        void UpdateEntityNoCommit<T>(T entity) where T : MesEntityBase, new();
        void UpdateEntityNoCommit<T>(T entity, string[] updateFields) where T : MesEntityBase, new();
        void DeleteEntityNoCommit<T>(IEnumerable<Guid> ids, bool real) where T : MesEntityBase, new();
        void DeleteEntityNoCommit<T>(Expression<Func<T, bool>> expression, bool real) where T : MesEntityBase, new();
        int Commit();

        /// <summary>
        /// 下一次提交时、保存之前执行（暂存调用方到那时的改动）
        /// </summary>
        void BeforeCommit(Action action);
    }
}
