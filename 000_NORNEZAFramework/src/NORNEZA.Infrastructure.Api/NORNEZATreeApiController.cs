using System.Linq.Expressions;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.Infrastructure.Api
{
    /// <summary>
    /// 树形实体的控制器基类
    /// </summary>
    public abstract class NORNEZATreeApiController<T> : NORNEZAApiController<T> where T : TreeEntityBase<T>, new()
    {
        /// <summary>
        /// 排序后的树；rootSelectable 为 false 时根节点不可选
        /// </summary>
        protected JsonActionResult<IEnumerable<TreeNode<T>>> WitTreeOrderEntities(Expression<Func<T, bool>> expression = null, KeywordFilter filter = null, bool rootSelectable = true)
            => SafeExecute(() => GetTreeOrderEntities(WithKeyword(expression, filter), filter, rootSelectable));

        /// <summary>
        /// 保存树节点（层级由调用方设定）
        /// </summary>
        protected void TreeUpdateEntityNoCommit(T entity)
            => UpdateEntityNoCommit(entity);
    }
}
