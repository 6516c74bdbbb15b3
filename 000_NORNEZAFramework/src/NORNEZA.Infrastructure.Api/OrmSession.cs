/*
 * Wraps an ICommonService so callers can read entities and stage inserts or updates. No method
 * here calls Commit, so staged entities are written only when something else commits the same
 * service. Get passes a null filter, and GetAll passes neither a predicate nor a filter and
 * materialises the result into a list. A single-entity Save always goes through
 * UpdateEntityNoCommit, while the batch overload decides between add and update once for the whole
 * batch.
 */
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;

namespace NORNEZA.Infrastructure.Api
{
    /// <summary>
    /// 在当前工作单元中暂存实体（随 UnifiedCommit 一起提交）
    /// </summary>
    public class OrmSession
    {
        /// <summary>
        /// Every member delegates to this service; the class holds no other state.
        /// </summary>
        private readonly ICommonService commonService;

        public OrmSession(ICommonService commonService)
        {
            this.commonService = commonService;
        }

        /// <summary>
        /// 按条件取一个实体
        /// </summary>
        public TEntity Get<TEntity>(System.Linq.Expressions.Expression<Func<TEntity, bool>> expression, params string[] includes) where TEntity : MesEntityBase, new()
            => commonService.GetEntity(expression, null, includes);

        /// <summary>
        /// 取全部实体（order：按实体的排序字段排序）
        /// </summary>
        public List<TEntity> GetAll<TEntity>(bool order) where TEntity : MesEntityBase, new()
            => commonService.GetEntities<TEntity>(null, null, order).ToList();

        /// <summary>
        /// 暂存一个实体：主键存在则更新，否则新增
        /// </summary>
        public void Save<TEntity>(TEntity entity) where TEntity : MesEntityBase, new()
            => commonService.UpdateEntityNoCommit(entity);

        /// <summary>
        /// 暂存一组实体
        /// </summary>
        public void Save<TEntity>(IEnumerable<TEntity> entities, SaveType saveType) where TEntity : MesEntityBase, new()
        {
            // The sequence is enumerated once. A null sequence throws before anything is staged,
            // and an empty one stages nothing.
            foreach (var entity in entities)
            {
                // Any saveType other than Add falls through to update.
                if (saveType == SaveType.Add)
                    commonService.AddEntityNoCommit(entity);
                else
                    commonService.UpdateEntityNoCommit(entity);
            }
        }
    }
}
